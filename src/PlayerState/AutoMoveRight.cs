namespace PlayerState
{
    /// <summary>
    /// One tile toward Right; one shared instance serves every player.
    /// </summary>
    public class AutoMoveRight : AutoMove
    {
        private static AutoMoveRight _ins;
        public static AutoMoveRight instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new AutoMoveRight();
                }

                return _ins;
            }
        }

        protected override Direction Dir
        {
            get { return Direction.Right; }
        }
    }
}
