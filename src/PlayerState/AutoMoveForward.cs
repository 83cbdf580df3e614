namespace PlayerState
{
    /// <summary>
    /// One tile toward Forward; one shared instance serves every player.
    /// </summary>
    public class AutoMoveForward : AutoMove
    {
        private static AutoMoveForward _ins;
        public static AutoMoveForward instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new AutoMoveForward();
                }

                return _ins;
            }
        }

        protected override Direction Dir
        {
            get { return Direction.Forward; }
        }
    }
}
