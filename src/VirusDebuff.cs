/*
 * Status effect that damages an infected enemy at a fixed interval for a set number of hits and,
 * when that enemy dies, spreads harder-hitting copies of itself to nearby living enemies not
 * already carrying a virus. ApplyEffect attaches a visual to the target, ProcessEffectTime runs
 * the damage ticks, and ReactToEnemyDeath clones the effect up to jumpsToHowManyEnemies times per
 * death, stopping once a copy has made maxJumpTimes jumps.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "VirusDebuff", menuName = "Game/StatusEffect/VirusDebuff")]
public class VirusDebuff : StatusEffect
{
    public GameObject virusEffectPrefab;

    public int damage;
    public float damageInterval;

    public float damageIncreasePerJump;

    public int jumpsToHowManyEnemies = 2;
    public float jumpRange = 4f;
    public int amountOfHits = 3;
    public int maxJumpTimes = 2;

    public GameObject damageHitEffect;

    public int currentJumpTimes = 0;

    private GameObject virusEffect;
    private Animator virusAnimator;
    private float damageElapsedTime;
    private int currentAmountOfHits;

    public int baseDamage;
    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        virusEffect = Instantiate(virusEffectPrefab, target.transform.position, Quaternion.identity);
        virusEffect.transform.parent = target.transform;

        virusAnimator = virusEffect.GetComponent<Animator>();
    }

    public override void ProcessEffectTime()
    {
        if (hasFinished) return;

        damageElapsedTime += Time.deltaTime;
        // Hits are counted only while the target exists; the visual replays from its start on each
        // hit.
        if (damageElapsedTime > damageInterval)
        {
            damageElapsedTime = 0f;
            if (target != null)
            {
                virusAnimator.Play("Animation", 0, 0f);
                target.DoDamageToEnemy(damage, 0f, Vector2.zero, false, damageHitEffect, false);
                currentAmountOfHits++;
            }

            // After amountOfHits ticks, e.g. 3 hits at a 1 second interval, the effect marks
            // itself finished and removes its visual.
            if (currentAmountOfHits >= amountOfHits)
            {
                hasFinished = true;
                RemoveEffect();
            }
        }
    }

    public override void RemoveEffect()
    {
        Destroy(virusEffect);
    }

    public override void ReactToEnemyDeath()
    {
        if (currentJumpTimes >= maxJumpTimes)
        {
            RemoveEffect();
            return;
        }

        for (int i = 0; i < jumpsToHowManyEnemies; i++)
        {
            Enemy enemy = SearchClosestEnemy();
            if (enemy != null)
            {
                // Each jump clones this asset and raises damage by baseDamage times
                // damageIncreasePerJump, rounded up; with baseDamage 10, 0.2 per jump and damage
                // 10, the first jump deals 12 and the next 14.
                VirusDebuff virus = Instantiate(this);
                virus.damageInterval = damageInterval;
                virus.damageIncreasePerJump = damageIncreasePerJump;
                virus.jumpsToHowManyEnemies = jumpsToHowManyEnemies;
                virus.damage = damage + Mathf.CeilToInt(baseDamage * (damageIncreasePerJump));
                virus.currentJumpTimes = currentJumpTimes + 1;
                enemy.ApplyStatusEffect(virus);
            }
        }
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        base.RefreshStatusEffect(newStatusEffect);

        // A refresh adopts the new virus's settings only when it hits harder, restarting the hit
        // count and tick timer; an equal or weaker one leaves this effect unchanged.
        VirusDebuff virus = newStatusEffect as VirusDebuff;
        if (virus.damage > damage)
        {
            damageInterval = virus.damageInterval;
            damageIncreasePerJump = virus.damageIncreasePerJump;
            jumpsToHowManyEnemies = virus.jumpsToHowManyEnemies;
            damage = virus.damage;
            currentAmountOfHits = 0;
            damageElapsedTime = 0;
        }
    }

    private Enemy SearchClosestEnemy()
    {
        int enemyLayerIndex = LayerMask.GetMask("Enemy", "EnemyBoss");
        // Searches a circle 0.16 above the target on the Enemy and EnemyBoss layers, then sorts
        // the hits by distance from the target's own position.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(new Vector3(target.transform.position.x, target.transform.position.y + 0.16f, target.transform.position.z), jumpRange, enemyLayerIndex);
        if (hitEnemies.Length == 0) return null;

        hitEnemies = hitEnemies.OrderBy(e => (e.transform.position - target.transform.position).sqrMagnitude).ToArray();

        // Starting at index 1 skips the nearest collider, which is the target's own when it sits
        // at the target's position.
        for (int i = 1; i < hitEnemies.Length; i++)
        {
            Enemy nextEnemy = hitEnemies[i].GetComponent<Enemy>();
            if (nextEnemy != null && !nextEnemy.IsAffectedByStatusEffect("Virus") 
                && !nextEnemy.IsEnemyDead()) return nextEnemy;
        }

        return null;
    }
}
