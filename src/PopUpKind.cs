/// <summary>
/// Four pop-up kinds; with no values set, they are 0 to 3 in order.
/// </summary>
public enum PopUpKind
{
    InputName,
    NoName,
    NextSeason,
    CrystalNotEnough
}
