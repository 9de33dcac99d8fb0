/*
 * Damage trigger on each chisel thrust that reacts to what it touches by tag. Enemies take damage
 * with a crit roll and status effects, statues are sculpted with the values copied in by
 * DefineSculptImpactParameters, and special event objects are broken. DefineSculptImpactParameters
 * must be called after spawning, as Chisel does; otherwise statue hits use the field defaults.
 */
using UnityEngine;

public class ChiselDamageCollider : WeaponDamageCollider
{
    private int sculptImpactLevel;
    private float sculptImpactKnockback;
    private bool isWeaponAtMaxLevel;
    private float changeToCompleteStatue;
    private float sculptImpactBonusSizeMultiplier = 1f;
    private float woodCritChanceBonus;
    private float marbleCritChanceBonus;

    public void DefineSculptImpactParameters(int _sculptImpactLevel, float _sculptImpactKnockback, bool _isWeaponAtMaxLevel, float _changeToCompleteStatue, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
    {
        sculptImpactLevel = _sculptImpactLevel;
        sculptImpactKnockback = _sculptImpactKnockback;
        isWeaponAtMaxLevel = _isWeaponAtMaxLevel;
        changeToCompleteStatue = _changeToCompleteStatue;
        woodCritChanceBonus = _woodCritChanceBonus;
        marbleCritChanceBonus = _marbleCritChanceBonus;
        sculptImpactBonusSizeMultiplier = _sculptImpactBonusSizeMultiplier;
    }

    /// <summary>
    /// Objects with any other tag are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            bool isCrit;
            // Crit chances of exactly 1 or 0 skip the random roll. Otherwise a value like 0.25
            // crits when Random.Range(0, 1) falls below it, about one hit in four.
            if (critChance == 1f)
            {
                isCrit = true;
            }
            else if (critChance == 0f)
            {
                isCrit = false;
            }
            else
            {
                isCrit = (UnityEngine.Random.Range(0f, 1f) < critChance) ? true : false;
            }

            // Pre-damage status effects are rolled before the hit and after-damage ones once the
            // damage has been dealt.
            TryToApplyStatus(enemy);
            enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCrit, weaponHitEffect, shouldHitEffectRotate, skillID);
            TryToApplyStatusAfterDamage(enemy);
        }
        else if(collision.CompareTag("Statue"))
        {
            SculptorStatue statue = collision.GetComponent<SculptorStatue>();
            // The completion chance is rolled only at max weapon level, and a success passes 99
            // instead of 1 as the first argument. The statue also receives this thrust's damage,
            // crit chance, rotation and status lists.
            if (isWeaponAtMaxLevel)
            {
                if ((UnityEngine.Random.Range(0f, 1f) < changeToCompleteStatue) ? true : false)
                {
                    statue.SculptStatue(99, damage, critChance, transform.eulerAngles, sculptImpactLevel, sculptImpactKnockback, false, 0, woodCritChanceBonus, marbleCritChanceBonus, sculptImpactBonusSizeMultiplier, statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
                }
                else
                {
                    statue.SculptStatue(1, damage, critChance, transform.eulerAngles, sculptImpactLevel, sculptImpactKnockback, false, 0, woodCritChanceBonus, marbleCritChanceBonus, sculptImpactBonusSizeMultiplier, statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
                }
            }
            else
            {
                statue.SculptStatue(1, damage, critChance, transform.eulerAngles, sculptImpactLevel, sculptImpactKnockback, false, 0, woodCritChanceBonus, marbleCritChanceBonus, sculptImpactBonusSizeMultiplier, statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            // Assumes every object tagged SpecialEvent carries a StageBreakableEvent.
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }
}
