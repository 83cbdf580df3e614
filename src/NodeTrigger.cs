/// <summary>
/// What a grid node holds as a trigger; Common is another name of Wall.
/// </summary>
public enum NodeTrigger
{
    Empty,
    Wall,
    Door,
    Portal,
    OpenWall,
    CloseWall,
    Warp,
    InkPot,
    FireAltar,
    RainAltar,
    Property,
    Goal,
    MapEditorGoal,
    Common = Wall
}
