/// <summary>
/// Status effect names, twenty-six members valued zero through twenty-five; some share names with
/// StatName members but belong to a separate type.
/// </summary>
public enum StatusEffectName
{
    Chopped,
    Spiced,
    Roasted,
    Candied,
    Frosted,
    Burn,
    Freeze,
    Slow,
    AttackSpeed,
    MovementSpeed,
    CooldownReduction,
    SkillDamage,
    CritChance,
    WeaponDamage,
    Caramelized,
    Ignite,
    Poison,
    Bleeding,
    Shield,
    Magnetism,
    BlockChance,
    Stun,
    ReelerangMark,
    Curse,
    Sleep,
    PumpkinAegis
}
