/// <summary>
/// Two player kinds, with the same names as SkinType's values.
/// </summary>
public enum PlayerType
{
    Mongdang,
    Duckchun
}
