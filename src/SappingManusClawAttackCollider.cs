/*
 * Damage collider for a summon's claw strike. It rolls its own critical hit, applies status
 * effects before and after the damage, may heal the player, and reports kills back to the summon
 * that spawned it so they count toward its healing threshold.
 */
using UnityEngine;

public class SappingManusClawAttackCollider : SkillDamageCollider
{
    public SappingManusSummon sappingManusSummon;
    public void DefineSummon(SappingManusSummon summon)
    {
        sappingManusSummon = summon;
    }

    public override void DoDamage(Enemy enemy)
    {
        bool isCritical;
        // A crit chance of exactly 1 or 0 is a fixed outcome. Only values in between add the
        // enemy's extra chance, for example 0.2 + 0.1 rolls against 0.3.
        if(critChance == 1)
        {
            isCritical = true;
        }
        else if (critChance == 0)
        {
            isCritical = false;
        }
        else
        {
            float actualCritChance = critChance + enemy.GetExtraChanceToReceiveCritical();
            isCritical = Random.Range(0, 1f) < actualCritChance;
        }

        TryToApplyStatus(enemy);

        enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCritical, weaponHitEffect, shouldHitEffectRotate, skillID);

        if (healChance > 0)
        {
            // The on-hit heal and the on-kill heal roll separately, so one killing hit can heal
            // twice.
            if (healOnHit && Random.Range(0, 1f) < healChance)
            {

                StageManager.instance.player.HealCharacter(1);
            }

            if (healOnKill && enemy.IsEnemyDead() && Random.Range(0, 1f) < healChance)
            {

                StageManager.instance.player.HealCharacter(1);
            }
        }

        if (enemy.IsEnemyDead())
        {
            // DefineSummon must have been called before a kill lands here.
            sappingManusSummon.IncreaseEnemiesDefeated();
        }

        TryToApplyStatusAfterDamage(enemy);
    }
}
