/// <summary>
/// Recording switch: Off is 0 and so the default value, and On is 1.
/// </summary>
public enum RecordingOption
{
    Off,
    On
}
