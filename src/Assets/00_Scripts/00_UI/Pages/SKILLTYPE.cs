/// <summary>
/// Skill kinds; RenewalUserDataForSkill uses BOOSTER_SLOW to unlock booster and slow together.
/// </summary>
public enum SKILLTYPE
{
    NONE,
    BOOSTER,
    SLOW,
    TIME,
    BUMPER,
    LUCKY,
    MAGNET,
    BOOSTER_SLOW,
}
