/*
 * A bear enemy that melee attacks a target in range, throws a beehive projectile otherwise, and
 * becomes enraged below half health. Normal bears act every frame and check whether they are off
 * screen, and on death they are reset for reuse. Other bears wait until their alert radius first
 * finds a target and then stay alerted; on death they drop items, notify their spawner and destroy
 * themselves. Update drives both attack managers, which are initialized in Awake, and FixedUpdate
 * moves the bear only while enemyStatus.isAttacking is false.
 */
using UnityEngine;

public class BearFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    public ArchProjectileAttackManager projectileAttackManager;
    public EnemyAttackManager meleeAttackManager;
    public bool isNormalEnemy;

    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Latches the enrage so its sound, speed boost and immunity apply once per life; only
    /// ResetEnraged clears it.
    /// </summary>
    private bool isEnraged;

    bool isAlerted;

    void Awake()
    {
        InitializeEnemy();

        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    

    void Start()
    {

    }

    protected override void CheckAnimation()
    {
        // Walk plays only while no attack runs, so it does not cut off an attack's animation.
        if (!enemyStatus.isAttacking)
        {
            animator.Play("Walk");
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckAnimation();

        ProcessHurt();

        CheckHealthForEnraged();

        if (isNormalEnemy)
        {
            CheckOffScreenStatus();
            ProcessWait();
            meleeAttackManager.CheckAttackCooldown();
            projectileAttackManager.CheckAttackCooldown();
            meleeAttackManager.HandleEnemyAttack("Attack");


            // isTargetInRange is read after the melee manager's update, so the beehive is thrown
            // only when melee cannot reach.
            if (!meleeAttackManager.isTargetInRange)
            {
                projectileAttackManager.HandleEnemyAttack("ThrowBeehive");
            }
        }
        else
        {
            if (!isAlerted)
            {
                // Once set, isAlerted is never cleared here, so the bear keeps acting after the
                // target leaves the radius.
                if (alertRadius.GetTarget())
                {
                    isAlerted = true;
                }
            }
            else
            {
                ProcessWait();
                meleeAttackManager.CheckAttackCooldown();
                projectileAttackManager.CheckAttackCooldown();
                meleeAttackManager.HandleEnemyAttack("Attack");


                if (!meleeAttackManager.isTargetInRange)
                {
                    projectileAttackManager.HandleEnemyAttack("ThrowBeehive");
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (isNormalEnemy)
        {
            if (!enemyStatus.isAttacking)
            {
                enemyMovement.Move();
            }
        }
        else
        {
            if (isAlerted)
            {
                if (!enemyStatus.isAttacking)
                {
                    enemyMovement.Move();
                }
            }
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();

        ResetEnraged();

        meleeAttackManager.ResetManager(enemyStatus);
        projectileAttackManager.ResetManager(enemyStatus);
    }

    public override void ProcessDeath()
    {
        if (isNormalEnemy)
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

            if (deathEffect != null)
            {
                // Reuses a pooled death effect if one is free; otherwise it creates one and
                // registers it with the pool, flagged by whether the drops are field material.
                GameObject hit = HitEffectPooler.instance.GetDeathEffectFromPool(true);

                if (hit == null)
                {
                    hit = Instantiate(deathEffect, transform.position, Quaternion.identity);
                    HitEffectPooler.instance.AddDeathEffectToPool(hit, dropSystem.isFieldMaterial);
                }
                else
                {
                    hit.transform.position = transform.position;
                }

                hit.SetActive(true);
            }

            statusEffectManager.ReactToEnemyDeath();
            dropSystem.DropItems(false);
            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);

            if (currentHealingArea != null)
            {
                currentHealingArea.TryToHeal();
            }

            // Normal bears are not destroyed; ResetAfterDeath restores them, including the enrage
            // state, so the object can be used again.
            ResetAfterDeath();
        }
        else
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

            if (deathEffect != null)
            {
                GameObject hit = HitEffectPooler.instance.GetDeathEffectFromPool(true);

                if (hit == null)
                {
                    hit = Instantiate(deathEffect, transform.position, Quaternion.identity);
                    HitEffectPooler.instance.AddDeathEffectToPool(hit, true);
                }
                else
                {
                    hit.transform.position = transform.position;
                }

                hit.SetActive(true);
            }

            statusEffectManager.ReactToEnemyDeath();
            dropSystem.DropItems(true);
            NotifySpawner();

            Destroy(gameObject);
        }
    }

    private void CheckHealthForEnraged()
    {
        if (!isEnraged)
        {
            // The float casts avoid integer division, which would give 0 for any health below max;
            // with 49 of 100 health, 0.49 < 0.5 triggers the enrage.
            if (((float)healthManager.currentHealth / (float)healthManager.maxHealth) < 0.5f)
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bear_Statue_Growl");
                isEnraged = true;
                animator.SetFloat("isEnraged", 1);
                IncreaseStatus(StatName.MovementSpeed, 0.5f);
                statusEffectManager.isImmuneToImmobilization = true;
            }
        }
    }

    private void ResetEnraged()
    {
        isEnraged = false;
        animator.SetFloat("isEnraged", 0);
        statusEffectManager.isImmuneToImmobilization = false;
    }

    /// <summary>
    /// Private and not called in this class; each end-of-attack signal goes to its own manager, so
    /// melee and ranged states stay separate.
    /// </summary>
    private void FinishedMeleeAttacking()
    {
        meleeAttackManager.FinishedAttacking();
    }

    private void FinishedRangedAttacking()
    {
        projectileAttackManager.FinishedAttacking();
    }
}
