/// <summary>
/// Six named states, with NONE as the enum's default zero value.
/// </summary>
public enum EnemyStateType
{
    NONE,
    PASSIVE,
    EMERGENCY_AVOID,
    EMERGENCY_RETURN,
    ITEM,
    OBSTACLE,
}
