namespace PlayerState
{
    /// <summary>
    /// One tile toward Back; one shared instance serves every player.
    /// </summary>
    public class AutoMoveBack : AutoMove
    {
        private static AutoMoveBack _ins;
        public static AutoMoveBack instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new AutoMoveBack();
                }

                return _ins;
            }
        }

        protected override Direction Dir
        {
            get { return Direction.Back; }
        }
    }
}
