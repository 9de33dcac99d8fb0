/*
 * A damage collider for the marble angel. It damages enemies that enter it and, if an enemy is
 * dead right after the hit, may roll to extend the owning statue's attack duration.
 */
using UnityEngine;

public class MarbleAngelSkillDamageCollider : SkillDamageCollider
{
    DeityStatue angelStatue;
    bool shouldGetExtraTime;
    float chanceToGetExtraTime;

    /// <summary>
    /// Sets up the base damage fields together with the owning statue and the chance of gaining
    /// extra time.
    /// </summary>
    public void SetAttributes(int _damage, float knockback, float _critChance, GameObject _weaponHitEffect, bool _shouldHitEffectRotate,
        DeityStatue _angelStatue, bool _shouldGetExtraTime, float _chanceToGetExtraTime)
    {
        damage = _damage;
        knockbackStrength = knockback;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        shouldHitEffectRotate = _shouldHitEffectRotate;

        angelStatue = _angelStatue;
        shouldGetExtraTime = _shouldGetExtraTime;
        chanceToGetExtraTime = _chanceToGetExtraTime;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            DoDamage(enemy);

            // The roll happens only when extra time is enabled and the enemy is dead after the
            // hit. A chance of 0.25 extends the duration about once in four kills.
            if(shouldGetExtraTime && enemy.IsEnemyDead())
            {
                if (Random.Range(0f, 1f) < chanceToGetExtraTime)
                {
                    angelStatue.IncreaseDuration();
                }
            }
        }
    }
}
