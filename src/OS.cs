/// <summary>
/// The platforms, numbered Android 0, IOS 1 and ETC 2; ANDROID is another name of Android.
/// </summary>
public enum OS
{
    Android,
    IOS,
    ETC,
    ANDROID = Android
}
