/*
 * Drives an enemy without movement that has an aimed ranged attack and a magic attack. Update runs
 * hurt handling, waiting and both cooldowns every frame. It then uses the ranged attack when that
 * target is in range, and otherwise rolls for the magic attack. Non-normal enemies get only that
 * upkeep until the alert radius finds a target. Private forwarding methods fire projectiles and
 * end attacks through the matching manager.
 */
using UnityEngine;

public class FrogolemFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    public AimedRangedAttackManager enemyRangedAttackManager;
    /// <summary>
    /// Fired at the player's position by PerformMagicalAttack.
    /// </summary>
    public RangedAttackManager enemyMagicAttackManager;
    public bool isNormalEnemy;
    public float magicAttackChance = 0.2f;
    private bool isAlerted;

    private void Awake()
    {
        InitializeEnemy();
        enemyMagicAttackManager.Initialize(enemyStatus, animator, rigidBody);
        enemyRangedAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
    }

    private void Update()
    {
        ProcessHurt();
        // Upkeep comes before the alert check, so cooldowns and waiting advance even while the
        // enemy is not alerted.
        ProcessWait();
        enemyRangedAttackManager.CheckAttackCooldown();
        enemyMagicAttackManager.CheckAttackCooldown();

        if (!isNormalEnemy)
        {
            if (!isAlerted)
            {
                if (alertRadius.GetTarget())
                {
                    isAlerted = true;
                }
            }
            else
            {
                // Ranged has priority; the magic roll happens only when the ranged manager has no
                // target in range.
                if (enemyRangedAttackManager.isTargetInRange)
                {
                    enemyRangedAttackManager.HandleEnemyAttack("Attack");
                }
                else
                {
                    // The roll happens only when magic can start: target in range, off cooldown,
                    // not waiting, not attacking and alive.
                    if (enemyMagicAttackManager.isTargetInRange && !enemyMagicAttackManager.isAttackOnCooldown && !enemyStatus.isWaiting && !enemyStatus.isAttacking && !enemyStatus.isDead)
                    {
                        // There is about a 20% chance per eligible frame to cast. Otherwise
                        // isWaiting is set, which blocks further rolls until something clears it.
                        if (Random.Range(0f, 1f) < 0.2f)
                        {
                            enemyMagicAttackManager.HandleEnemyAttack("StoneFistMagic");
                        }
                        else
                        {
                            enemyStatus.isWaiting = true;
                        }
                    }
                }
            }
        }
        else
        {
            // Normal enemies use the same attack choice without an alert step.
            if (enemyRangedAttackManager.isTargetInRange)
            {
                enemyRangedAttackManager.HandleEnemyAttack("Attack");
            }
            else
            {
                if (enemyMagicAttackManager.isTargetInRange && !enemyMagicAttackManager.isAttackOnCooldown && !enemyStatus.isWaiting && !enemyStatus.isAttacking && !enemyStatus.isDead)
                {
                    if (Random.Range(0f, 1f) < 0.2f)
                    {
                        enemyMagicAttackManager.HandleEnemyAttack("StoneFistMagic");
                    }
                    else
                    {
                        enemyStatus.isWaiting = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires the aimed projectile through the ranged manager.
    /// </summary>
    private void ShootProjectile()
    {
        enemyRangedAttackManager.FireProjectile();
    }

    private void PerformMagicalAttack()
    {
        enemyMagicAttackManager.FireProjectileAtPlayersPosition();
    }

    /// <summary>
    /// Ends the ranged attack; the magic attack is ended separately.
    /// </summary>
    private void FinishedProjectileAttack()
    {
        enemyRangedAttackManager.FinishedAttacking();
    }

    private void FinishedMagicalAttack()
    {
        enemyMagicAttackManager.FinishedAttacking();
    }

    public override void ProcessDeath()
    {
        if (isNormalEnemy)
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

            if (deathEffect != null)
            {
                GameObject deathEffectObject = HitEffectPooler.instance.GetDeathEffectFromPool();

                if (deathEffectObject == null)
                {
                    deathEffectObject =
                        Instantiate(deathEffect, transform.position, Quaternion.identity);
                    HitEffectPooler.instance.AddDeathEffectToPool(deathEffectObject, dropSystem.isFieldMaterial);
                }
                else
                {
                    deathEffectObject.transform.position = transform.position;
                }

                deathEffectObject.SetActive(true);
            }

            statusEffectManager.ReactToEnemyDeath();

            // Normal enemies drop without the true flag and report their death to StageManager.
            dropSystem.DropItems();

            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);

            if (currentHealingArea != null)
            {
                currentHealingArea.TryToHeal();
            }

            ResetAfterDeath();
        }
        else
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

            if (deathEffect != null)
            {
                GameObject deathEffectObject = HitEffectPooler.instance.GetDeathEffectFromPool();

                if (deathEffectObject == null)
                {
                    deathEffectObject =
                        Instantiate(deathEffect, transform.position, Quaternion.identity);
                    HitEffectPooler.instance.AddDeathEffectToPool(deathEffectObject);
                }
                else
                {
                    deathEffectObject.transform.position = transform.position;
                }

                deathEffectObject.SetActive(true);
            }

            statusEffectManager.ReactToEnemyDeath();

            dropSystem.DropItems(true);

            // Frees the spawner slot before the object is destroyed.
            NotifySpawner();

            Destroy(gameObject);
        }
    }
}
