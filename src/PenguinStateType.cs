/// <summary>
/// A penguin's states; None is value 0, the default of the type.
/// </summary>
public enum PenguinStateType
{
    None,
    Idle,
    Move,
    Look,
    Targetting,
    Fight
}
