/*
 * StatBuff that raises skill damage and weapon damage by effectStrength in place of affectedStat,
 * and removes the same amounts again.
 */
using UnityEngine;

public class WarriorMealBuff : StatBuff
{
    public override void ApplyEffect(Character _target)
    {
        // Sets character directly instead of calling base.ApplyEffect, so StatBuff's own
        // affectedStat increase and sound do not run.
        character = _target;

        if (hasSoundEffect)
        {
            character.PlaySound(soundEventPath);
        }
        character.IncreaseStatus(StatName.SkillDamage, effectStrength, true);
        character.IncreaseStatus(StatName.WeaponDamage, effectStrength, true);
    }

    public override void RemoveEffect()
    {
        character.DecreaseStatus(StatName.SkillDamage, effectStrength);
        character.DecreaseStatus(StatName.WeaponDamage, effectStrength);
    }
}
