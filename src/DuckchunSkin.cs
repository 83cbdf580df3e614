/// <summary>
/// Duckchun's skin forms; COUNT is the number of forms, and Default and Count are aliases.
/// </summary>
public enum DuckchunSkin
{
    Form00,
    Form01,
    COUNT,
    Default = Form00,
    Count = COUNT
}
