// Forward, None and Up are other names of Common.
public enum Direction
{
    Common,
    Back,
    Left,
    Right,
    ForwardBack,
    RightLeft,
    ForwardRight,
    ForwardLeft,
    BackRight,
    BackLeft,
    Forward = Common,
    None = Common,
    Up = Common
}
