/*
 * StatBuff that raises both weapon damage and skill damage by effectStrength, and lowers both
 * again on removal.
 */
using UnityEngine;

public class StuffedArowanaBuff : StatBuff
{
    public override void ApplyEffect(Character _target)
    {
        // The base call stores the character that the lines below use.
        base.ApplyEffect(_target);
        if (hasSoundEffect)
        {
            character.PlaySound(soundEventPath);
        }
        character.IncreaseStatus(StatName.WeaponDamage, effectStrength, true);
        character.IncreaseStatus(StatName.SkillDamage, effectStrength, true);
    }

    public override void RemoveEffect()
    {
        character.DecreaseStatus(StatName.WeaponDamage, effectStrength);
        character.DecreaseStatus(StatName.SkillDamage, effectStrength);
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        base.RefreshStatusEffect(newStatusEffect);
    }
}
