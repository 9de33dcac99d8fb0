using UnityEngine;

/// <summary>
/// Sticky ground: lowers the movement speed of an enemy or the player by slowStrength times the base
/// speed while they stand in a puddle, which removes it when they leave. RemoveEffect gives the same
/// amount back, so leave slowStrength unchanged while the debuff is active.
/// </summary>
[CreateAssetMenu(fileName = "CaramelizedDebuff", menuName = "Game/StatusEffect/CaramelizedDebuff")]
public class CaramelizedDebuff : StatusEffect
{
    public float slowStrength;

    /// <summary>
    /// The puddles remove this effect by its own effectName. The asset's value replaces this default.
    /// </summary>
    public CaramelizedDebuff()
    {
        effectName = "Caramelized";
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        target.DecreaseStatus(StatName.MovementSpeed, slowStrength);
    }

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
        character.DecreaseStatus(StatName.MovementSpeed, slowStrength);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        // Only one of target or character is set, depending on which ApplyEffect ran.
        if (target != null)
        {
            target.IncreaseStatus(StatName.MovementSpeed, slowStrength);
        }
        if (character != null)
        {
            character.IncreaseStatus(StatName.MovementSpeed, slowStrength);
        }
    }
}
