/// <summary>
/// Status effect types: Buff is zero and the default, Debuff is one.
/// </summary>
public enum StatusEffectType
{
    Buff,
    Debuff
}
