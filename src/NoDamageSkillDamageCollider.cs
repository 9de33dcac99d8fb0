/*
 * Skill collider whose hit rolls a crit, skipping the roll when the chance is exactly 0 or 1. It
 * applies status both before and after the hit and passes two extra true flags to DoDamageToEnemy.
 */
using UnityEngine;

public class NoDamageSkillDamageCollider : SkillDamageCollider
{
    public override void DoDamage(Enemy enemy)
    {
        bool isCrit;

        if (critChance == 1)
            isCrit = true;
        else if (critChance == 0)
            isCrit = false;
        else
            isCrit = Random.Range(0f, 1f) < critChance;

        TryToApplyStatus(enemy);

        enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCrit, weaponHitEffect, shouldHitEffectRotate, -1, true, true);
        TryToApplyStatusAfterDamage(enemy);
    }
}
