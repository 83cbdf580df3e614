/// <summary>
/// The intro's two modes; ZoomIn is value 0, the default of the type.
/// </summary>
public enum IntroMode
{
    ZoomIn,
    ZoomOut
}
