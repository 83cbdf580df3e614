/// <summary>
/// Three difficulty levels, numbered EASY 0, NORMAL 1 and HARD 2.
/// </summary>
public enum Level
{
    EASY,
    NORMAL,
    HARD
}
