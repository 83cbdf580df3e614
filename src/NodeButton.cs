/// <summary>
/// The button a grid node holds; Empty, value 0, means the node has none.
/// </summary>
public enum NodeButton
{
    Empty,
    OpenWallButton,
    ErasePropertyButton,
    GoalButton
}
