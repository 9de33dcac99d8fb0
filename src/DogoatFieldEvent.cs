/*
 * Drives an enemy with a melee attack and a ranged "Thunder" attack that walks whenever it is not
 * attacking. Awake sets up both attack managers. Update ticks both cooldowns, tries melee first
 * and falls back to Thunder only when the melee manager has no target in range. Normal enemies act
 * from the start, while others stay idle until the alert radius finds a target. After that,
 * FixedUpdate also allows movement. Two private forwarding methods end each kind of attack through
 * its own manager.
 */
using UnityEngine;

public class DogoatFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    /// <summary>
    /// Manager for the "Thunder" attack.
    /// </summary>
    public RangedAttackManager projectileAttackManager;
    public EnemyAttackManager meleeAttackManager;
    public bool isNormalEnemy;
    public SoundEffectsManager soundEffectsManager;
    /// <summary>
    /// Never read for normal enemies. For others it is set once and never cleared.
    /// </summary>
    private bool isAlerted;

    private void Awake()
    {
        InitializeEnemy();
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Requests Walk only when no attack is in progress, leaving attack clips untouched.
    /// </summary>
    protected override void CheckAnimation()
    {
        if (!enemyStatus.isAttacking)
        {
            animator.Play("Walk");
        }
    }

    private void Update()
    {
        CheckAnimation();
        ProcessHurt();

        if (isNormalEnemy)
        {
            // Only the normal-enemy path checks its off-screen status here.
            CheckOffScreenStatus();
            ProcessWait();
            meleeAttackManager.CheckAttackCooldown();
            // Both cooldowns tick every active frame, even when only one attack can fire.
            projectileAttackManager.CheckAttackCooldown();
            meleeAttackManager.HandleEnemyAttack("Attack");
            
            // Melee has priority, so a target close enough for melee never triggers Thunder.
            if(!meleeAttackManager.isTargetInRange)
            {
                projectileAttackManager.HandleEnemyAttack("Thunder");
            }
        }
        else
        {
            if (!isAlerted)
            {
                // Once alerted, the enemy keeps attacking even if the target leaves the radius,
                // since nothing resets the flag.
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
                    projectileAttackManager.HandleEnemyAttack("Thunder");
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
            // Unalerted field events stand still.
            if (isAlerted && !enemyStatus.isAttacking)
            {
                enemyMovement.Move();
            }
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        meleeAttackManager.ResetManager(enemyStatus);
        // Both managers are reset after the base reset so neither keeps its earlier state.
        projectileAttackManager.ResetManager(enemyStatus);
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

            // Normal enemies drop without the true flag and also report their death to
            // StageManager.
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

            // Every field-event death passes true here, unlike the normal-enemy path.
            dropSystem.DropItems(true);

            // Frees the spawner slot before the object is destroyed.
            NotifySpawner();

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Ends the melee attack only. The ranged attack has its own method so each can be finished
    /// separately.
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
