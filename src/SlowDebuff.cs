using UnityEngine;

/// <summary>
/// Lowers an enemy's movement speed by slowMultiplier times its base speed, e.g. 0.3 takes 30% of
/// the base speed off. RemoveEffect gives the same amount back, so leave slowMultiplier unchanged
/// while the debuff is active.
/// </summary>
[CreateAssetMenu(fileName = "SlowDebuff", menuName = "Game/StatusEffect/SlowDebuff")]
public class SlowDebuff : StatusEffect
{
    public float slowMultiplier;

    /// <summary>
    /// Other code finds this effect by the name "Slow" (immobilization immunity, bosses ignore it).
    /// The asset's value replaces this default.
    /// </summary>
    public SlowDebuff()
    {
        effectName = "Slow";
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        target.DecreaseStatus(StatName.MovementSpeed, slowMultiplier);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();
        target.IncreaseStatus(StatName.MovementSpeed, slowMultiplier);
    }
}
