/// <summary>
/// Chest kinds; an unassigned field of this enum defaults to Skill.
/// </summary>
public enum ChestType
{
    Skill,
    EndOfStage,
    AreaBoss
}
