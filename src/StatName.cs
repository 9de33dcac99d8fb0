/// <summary>
/// Stat names as an enum of eighteen members, valued zero through seventeen; MaxHealth is the
/// default.
/// </summary>
public enum StatName
{
    MaxHealth,
    MaxGold,
    AttackSpeed,
    SkillCooldown,
    SkillDamage,
    WeaponDamage,
    MagnetRadius,
    ExperienceGain,
    GoldGain,
    MaterialDropChance,
    MovementSpeed,
    CriticalChance,
    DashCooldown,
    BlockChance,
    ReviveCount,
    DebuffResistance,
    RerollCount,
    RemoveCount
}
