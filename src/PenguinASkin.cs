/// <summary>
/// PenguinA's skins: one form, so COUNT and Count are 1.
/// </summary>
public enum PenguinASkin
{
    Form00,
    COUNT,
    Default = Form00,
    Count = COUNT
}
