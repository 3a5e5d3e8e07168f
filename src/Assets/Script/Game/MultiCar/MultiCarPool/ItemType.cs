/// <summary>
/// Item kinds (none, component, oil), an empty Item enum, and twenty-two ACHIEVEMENT values that
/// UserDataManager.RenewalUserAchievement maps to flags and IDs.
/// </summary>
public enum ItemType
{
    NONE,
    COMPONENT,
    OIL,
}

public enum Item
{
}

public enum ACHIEVEMENT
{
    COLLECTOR_1,
    COLLECTOR_2,
    COLLECTOR_3,
    COLLECTOR_4,
    COLLECTOR_5,
    COLLECTOR_6,
    RUNRUN_1,
    RUNRUN_2,
    RUNRUN_3,
    RUNRUN_4,
    RUNRUN_5,
    COMBO_MASTER_1,
    COMBO_MASTER_2,
    COMBO_MASTER_3,
    COMBO_MASTER_4,
    COMBO_MASTER_5,
    THE_MORE_1,
    THE_MORE_2,
    THE_MORE_3,
    THE_MORE_4,
    THE_MORE_5,
    THE_MORE_6,
}
