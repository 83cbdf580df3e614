/// <summary>
/// The app markets, numbered APPSTORE 0, GOOGLE 1 and ONESTORE 2.
/// </summary>
public enum Market
{
    APPSTORE,
    GOOGLE,
    ONESTORE
}
