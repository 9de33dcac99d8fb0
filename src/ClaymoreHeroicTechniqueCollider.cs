/*
 * Handles hits from a claymore skill collider in two phases. DefineParameters arms the first
 * phase: hits deal zero damage but still apply knockback and pass true for both trailing flags.
 * After InitialAttackFinished is called, hits deal the stored damage with both flags false. The
 * critical roll, the status effects and a chance to heal the player by one point on a kill apply
 * in both phases.
 */
using UnityEngine;

public class ClaymoreHeroicTechniqueCollider : ForgedWeaponSkillCollider
{
    private bool isInitialAttack;
    public void DefineParameters(int damage, float knockback, float critChance, float _healChance, bool _shouldCauseStun)
    {
        isInitialAttack = true;
        SetAttributes(damage, knockback, critChance, true);
        healChance = _healChance;
    }

    public override void DoDamage(Enemy enemy)
    {
        bool _isCritical;
        // A crit chance of exactly 1 or 0 skips the enemy's extra critical chance, so a guaranteed
        // or disabled crit stays that way. Any other value adds the bonus: for example, 0.3 plus
        // 0.1 gives a 40% roll.
        if (critChance == 1)
        {
            _isCritical = true;
        }
        else if (critChance == 0)
        {
            _isCritical = false;
        }
        else
        {
            float newCritRate = critChance + enemy.GetExtraChanceToReceiveCritical();
            _isCritical = UnityEngine.Random.Range(0f, 1f) < newCritRate ? true : false;
        }
        // Status effects that apply before damage run before DoDamageToEnemy, and the after-damage
        // ones run after it, so those can react to the hit that was just dealt.
        TryToApplyStatus(enemy);
        if (isInitialAttack)
        {
            enemy.DoDamageToEnemy(0, knockbackStrength, transform.position, _isCritical, weaponHitEffect, shouldHitEffectRotate, skillID, true, true);
        }
        else
        {
            enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, _isCritical, weaponHitEffect, shouldHitEffectRotate, skillID, false, false);
        }
        TryToApplyStatusAfterDamage(enemy);
        // The heal roll only happens when the enemy is dead after this hit and healChance is
        // positive, so at most one extra point is healed per killing hit.
        if (enemy.IsEnemyDead() && healChance > 0 && UnityEngine.Random.Range(0f, 1f) < healChance)
        {
            StageManager.instance.player.HealCharacter(1);
        }
    }

    public void InitialAttackFinished()
    {
        isInitialAttack = false;
    }

    public void IncreaseHeroicDamage()
    {
        // Each call doubles the current damage, so it compounds: 10 becomes 20, then 40.
        damage += damage;
    }
}
