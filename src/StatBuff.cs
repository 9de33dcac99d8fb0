/*
 * Status effect that raises one stat by effectStrength while it is active and lowers it by the
 * same amount on removal; it can also play a sound when applied.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StatBuff", menuName = "Player/StatusEffect/StatBuff", order = 1)]
public class StatBuff : StatusEffect
{
    public float effectStrength;
    public StatName affectedStat;
    public bool hasSoundEffect;
    public string soundEventPath;

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
        character.IncreaseStatus(affectedStat, effectStrength, true);
        if (hasSoundEffect)
        {
            character.PlaySound(soundEventPath);
        }
    }

    public override void RemoveEffect()
    {
        character.DecreaseStatus(affectedStat, effectStrength);
    }

    /// <summary>
    /// Reapplying the effect refreshes its duration through the base class, and strength can only
    /// go up. With a current strength of 5, a new 8 removes 5 and adds 8, while a new 3 changes
    /// nothing. RemoveEffect later subtracts whatever value is stored.
    /// </summary>
    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        base.RefreshStatusEffect(newStatusEffect);
        StatBuff statBuff = newStatusEffect as StatBuff;

        if (statBuff.effectStrength > effectStrength)
        {
            character.DecreaseStatus(affectedStat, effectStrength);
            effectStrength = statBuff.effectStrength;
            character.IncreaseStatus(affectedStat, effectStrength, true);
        }
    }

}
