/// <summary>
/// Two skin kinds with PlayerType's names; Mongdang is 0 and the default.
/// </summary>
public enum SkinType
{
    Mongdang,
    Duckchun
}
