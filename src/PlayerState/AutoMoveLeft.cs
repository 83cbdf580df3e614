namespace PlayerState
{
    /// <summary>
    /// One tile toward Left; one shared instance serves every player.
    /// </summary>
    public class AutoMoveLeft : AutoMove
    {
        private static AutoMoveLeft _ins;
        public static AutoMoveLeft instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new AutoMoveLeft();
                }

                return _ins;
            }
        }

        protected override Direction Dir
        {
            get { return Direction.Left; }
        }
    }
}
