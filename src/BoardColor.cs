/// <summary>
/// Four board colors, with values 0 to 3 in declared order.
/// </summary>
public enum BoardColor
{
    white,
    red,
    blue,
    green
}
