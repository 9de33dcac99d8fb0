/*
 * Drives a walking melee enemy. Once the enemy is a normal enemy or has been alerted by its
 * radius, Update ticks the attack cooldown and tries the melee attack. FixedUpdate moves it under
 * the same conditions. Walking and the Walk animation are both blocked while the status is
 * attacking or waiting. Death splits between the normal-enemy path and the field-event path.
 */
using UnityEngine;

public class MovingFrogolemFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    public EnemyAttackManager meleeAttackManager;
    public bool isNormalEnemy;
    public SoundEffectsManager soundEffectsManager;
    /// <summary>
    /// Set once when the alert radius finds a target and never cleared here.
    /// </summary>
    private bool isAlerted;

    private void Awake()
    {
        InitializeEnemy();
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
    }

    protected override void CheckAnimation()
    {
        if (!isNormalEnemy)
        {
            // Walk is requested only when the enemy is free to move, so attack and waiting clips
            // are not replaced.
            if (isAlerted && !enemyStatus.isAttacking && !enemyStatus.isWaiting)
            {
                animator.Play("Walk");
            }
        }
        else
        {
            if (!enemyStatus.isAttacking && !enemyStatus.isWaiting)
            {
                animator.Play("Walk");
            }
        }
    }

    private void Update()
    {
        CheckAnimation();
        ProcessHurt();

        if (isNormalEnemy)
        {
            // Only the normal-enemy path checks its off-screen status.
            CheckOffScreenStatus();
            ProcessWait();
            meleeAttackManager.CheckAttackCooldown();
            meleeAttackManager.HandleEnemyAttack("Attack");
        }
        else
        {
            if (!isAlerted)
            {
                // Until alerted, no waiting, cooldown or attack processing happens.
                if (alertRadius.GetTarget())
                {
                    isAlerted = true;
                }
            }
            else
            {
                ProcessWait();
                meleeAttackManager.CheckAttackCooldown();
                meleeAttackManager.HandleEnemyAttack("Attack");
            }
        }
    }

    private void FixedUpdate()
    {
        if (isNormalEnemy)
        {
            // Movement uses the same condition as the animation, so the body moves only while Walk
            // is requested.
            if (!enemyStatus.isAttacking && !enemyStatus.isWaiting)
            {
                enemyMovement.Move();
            }
        }
        else
        {
            if (isAlerted && !enemyStatus.isAttacking && !enemyStatus.isWaiting)
            {
                enemyMovement.Move();
            }
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        // Resets the melee manager after the base reset.
        meleeAttackManager.ResetManager(enemyStatus);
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

            dropSystem.DropItems();

            // Normal enemies report their death to StageManager and are reset instead of
            // destroyed.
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

    /// <summary>
    /// Ends the melee attack through its manager.
    /// </summary>
    private void FinishedMeleeAttacking()
    {
        meleeAttackManager.FinishedAttacking();
    }
}
