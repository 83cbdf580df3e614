// ToString() names are JSON keys on the server and saved selections; Form00 is declared first so it prints.
public enum MongdangSkin
{
    Form00,
    Form01,
    Form02,
    COUNT,
    Default = Form00,
    Count = COUNT
}
