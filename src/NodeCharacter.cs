/// <summary>
/// Who occupies a grid node; Mongdang is another name of Player, value 1.
/// </summary>
public enum NodeCharacter
{
    Empty,
    Player,
    Duckchun,
    Box,
    Golem,
    PenguinA,
    PenguinB,
    PenguinC,
    Enemy,
    Mongdang = Player
}
