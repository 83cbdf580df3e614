/// <summary>
/// Holds one capacity constant, Empty, equal to zero.
/// </summary>
public static class Capacity
{
    public const int Empty = 0;
}
