/*
 * A falcon enemy with a teleporting melee attack and a ranged tornado attack, both tried in every
 * active frame whatever the range. Normal falcons act at once, check their off-screen status and
 * are reset for reuse on death. Other falcons wait for their alert radius to find a target and
 * then stay alerted; on death they drop items, notify their spawner and are destroyed. Both attack
 * managers are initialized in Awake and share enemyStatus, whose isAttacking flag stops movement
 * in FixedUpdate.
 */
using UnityEngine;

public class CinderFalconFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    public RangedAttackManager projectileAttackManager;
    public TeleportAttackManager meleeAttackManager;
    public bool isNormalEnemy;

    public SoundEffectsManager soundEffectsManager;
    public GameObject burningAreaPrefab;

    bool isAlerted;

    void Awake()
    {
        InitializeEnemy();

        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
        
    }

    protected override void CheckAnimation()
    {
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

        if (isNormalEnemy)
        {
            CheckOffScreenStatus();
            ProcessWait();
            meleeAttackManager.CheckAttackCooldown();
            projectileAttackManager.CheckAttackCooldown();

            // Melee is offered first each frame, and unlike the bear, the ranged attack is not
            // held back while melee is in range.
            meleeAttackManager.HandleEnemyAttack("Attack");
            projectileAttackManager.HandleEnemyAttack("Tornado");
        }
        else
        {
            if (!isAlerted)
            {
                if (alertRadius.GetTarget())
                {
                    // Latched: nothing here clears isAlerted.
                    isAlerted = true;
                }
            }
            else
            {
                ProcessWait();
                meleeAttackManager.CheckAttackCooldown();
                projectileAttackManager.CheckAttackCooldown();

                meleeAttackManager.HandleEnemyAttack("Attack");
                projectileAttackManager.HandleEnemyAttack("Tornado");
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
                GameObject hit = HitEffectPooler.instance.GetDeathEffectFromPool(true);

                if (hit == null)
                {
                    hit = Instantiate(deathEffect, transform.position, Quaternion.identity);
                    // A newly made death effect is pooled under the drop system's field-material
                    // flag, while the spawner-owned path below always passes true.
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

            // Resets both attack managers as well as the base state, so a reused falcon starts
            // from a fresh state.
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

            // Spawned falcons are destroyed after notifying their spawner instead of being reused.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Private and not called in this class; it ends the teleport melee attack through its own
    /// manager.
    /// </summary>
    private void FinishedMeleeAttacking()
    {
        meleeAttackManager.FinishedAttacking();
    }

    private void FinishedRangedAttacking()
    {
        projectileAttackManager.FinishedAttacking();
    }

    /// <summary>
    /// Private and not called in this class; it leaves an unparented burning area at the falcon's
    /// current position, so the area stays put after the falcon moves.
    /// </summary>
    private void SpawnBurningArea()
    {
        Instantiate(burningAreaPrefab, transform.position, Quaternion.identity);
    }
}
