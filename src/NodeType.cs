// Floor, Normal, Ground, Nothing, None and Default are other names of Empty (a plain walkable tile).
public enum NodeType
{
    Empty,
    Incline,
    Water,
    WaterFloor,
    Conveyor,
    Jumping,
    Moving,
    SlowTile,
    DropTile,
    Floor = Empty,
    Normal = Empty,
    Ground = Empty,
    Nothing = Empty,
    None = Empty,
    Default = Empty
}
