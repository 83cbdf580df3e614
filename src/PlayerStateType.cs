/// <summary>
/// Values for a player's curState and prevState, as set by the Idle, AutoMove and Wait states.
/// </summary>
public enum PlayerStateType
{
    None,
    Idle,
    Move,
    AutoMove,
    Wait,
    Die,
    GoalIn
}
