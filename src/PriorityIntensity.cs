/// <summary>
/// Holds one named priority level, low, whose value is 0.
/// </summary>
public static class PriorityIntensity
{
    public const int low = 0;
}
