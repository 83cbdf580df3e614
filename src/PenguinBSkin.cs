/// <summary>
/// PenguinB's skins: one form, so COUNT and Count are 1.
/// </summary>
public enum PenguinBSkin
{
    Form00,
    COUNT,
    Default = Form00,
    Count = COUNT
}
