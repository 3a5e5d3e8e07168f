/// <summary>
/// Active or passive skill kind, plus SKILL_INFO: a skill's level, title and price.
/// </summary>
public enum SkillItemType
{
    NONE,
    ACTIVE,
    PASSIVE,
}

public struct SKILL_INFO
{
    public int level;
    public string skilltitle;
    public int price;
}
