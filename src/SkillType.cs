/// <summary>
/// Skill categories valued zero through nine; Passive is the default value.
/// </summary>
public enum SkillType
{
    Passive,
    Active,
    WeaponUpgrade,
    WeaponLimitBreak,
    SpecialSkill,
    DodgeSkill,
    MaterialSkill,
    GoldSkill,
    InstantHealSkill,
    RandomStatSkill
}
