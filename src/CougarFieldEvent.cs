/*
 * A cougar enemy that cycles between a land form and an aquatic form. When neither the aquatic
 * form nor its cooldown is active and nothing else is running, it transforms and disables its
 * collider. In aquatic form it uses the charge attack until AquaticFormFinished restores the
 * collider and starts a cooldown, and during the cooldown it uses the roar attack. The public
 * methods AquaticFormTransformationFinished, AquaticFormFinished and PounceFinished clear the
 * transition flags that gate attacks, animation and movement. Normal cougars act at once and are
 * reset for reuse on death, while others wait for an alert and are destroyed on death.
 */
using UnityEngine;

public class CougarFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;
    public EnemyAttackManager chargeEnemyAttackManager;
    public EnemyAttackManager attackManager;
    public bool isNormalEnemy;

    public SoundEffectsManager soundEffectsManager;

    public Collider2D myCollider;

    /// <summary>
    /// Seconds of roar phase after each aquatic form; ProcessAquaticFormCooldown ends the phase on
    /// the first frame the timer passes this value.
    /// </summary>
    [SerializeField] float aquaticFormCooldown = 10;
    bool isAquaticFormActive;
    bool isAquaticFormInCooldown;
    /// <summary>
    /// Set while the aquatic transformation plays; it blocks charging, animation changes and
    /// movement until AquaticFormTransformationFinished.
    /// </summary>
    bool isTransforming;
    float aquaticFormCooldownTimer;

    bool isAlerted;
    /// <summary>
    /// Set when the aquatic form ends and cleared by PounceFinished; while it is set, no attack,
    /// transformation, animation change or movement starts.
    /// </summary>
    bool isFinishingPounce;

    void Awake()
    {
        InitializeEnemy();

        chargeEnemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
        attackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Non-normal cougars are forced to Idle until alerted. After that, and for normal cougars,
    /// Walk or Idle plays only when no attack, transformation or pounce finish is running.
    /// </summary>
    protected override void CheckAnimation()
    {
        if (isNormalEnemy)
        {
            if (!enemyStatus.isAttacking && !isTransforming && !isFinishingPounce)
            {
                if (!enemyStatus.isWaiting)
                {
                    animator.Play("Walk");
                }
                else
                {
                    animator.Play("Idle");
                }
            }
        }
        else
        {
            if (isAlerted)
            {
                if (!enemyStatus.isAttacking && !isTransforming && !isFinishingPounce)
                {
                    if (!enemyStatus.isWaiting)
                    {
                        animator.Play("Walk");
                    }
                    else
                    {
                        animator.Play("Idle");
                    }
                }
            }
            else
            {
                animator.Play("Idle");
            }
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
            ProcessAquaticFormCooldown();
            ProcessWait();
            attackManager.CheckAttackCooldown();
            chargeEnemyAttackManager.CheckAttackCooldown();

            // The branch order sets priority: the cooldown means roar, a settled aquatic form
            // means charge, and otherwise, if idle, a new transformation starts. During the
            // cooldown with a pounce still finishing, no branch runs.
            if (isAquaticFormInCooldown && !isFinishingPounce)
            {
                attackManager.HandleEnemyAttack("Roar");
            }
            else if (isAquaticFormActive && !isTransforming)
            {
                chargeEnemyAttackManager.HandleEnemyAttack("Attack");
            }
            else if (!enemyStatus.isAttacking && !isFinishingPounce)
            {
                StartAquaticFormTransformation();
            }
        }
        else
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
                ProcessWait();
                ProcessAquaticFormCooldown();
                attackManager.CheckAttackCooldown();
                chargeEnemyAttackManager.CheckAttackCooldown();

                if (isAquaticFormInCooldown && !isFinishingPounce)
                {
                    attackManager.HandleEnemyAttack("Roar");
                }
                else if (isAquaticFormActive && !isTransforming)
                {
                    chargeEnemyAttackManager.HandleEnemyAttack("Attack");
                }
                else if (!enemyStatus.isAttacking && !isFinishingPounce)
                {
                    StartAquaticFormTransformation();
                }
            }
        }

        
    }

    private void FixedUpdate()
    {
        if (isNormalEnemy)
        {
            if (!enemyStatus.isAttacking && !isTransforming && !isFinishingPounce)
            {
                enemyMovement.Move();
            }
        }
        else
        {
            if (isAlerted)
            {
                if (!enemyStatus.isAttacking && !isTransforming && !isFinishingPounce)
                {
                    enemyMovement.Move();
                }
            }
        }
    }

    private void ProcessAquaticFormCooldown()
    {
        if (isAquaticFormInCooldown)
        {
            aquaticFormCooldownTimer += Time.deltaTime;

            // Leaves the cooldown once the timer exceeds the limit; with 10 s and 0.02 s frames,
            // that happens on about the 501st frame.
            if (aquaticFormCooldownTimer > aquaticFormCooldown)
            {
                aquaticFormCooldownTimer = 0;
                isAquaticFormInCooldown = false;
            }
        }
    }

    private void StartAquaticFormTransformation()
    {
        ResetWait();

        isTransforming = true;
        animator.Play("AquaticFormStart");
        // The collider stays off for the whole aquatic form and is re-enabled only in
        // AquaticFormFinished.
        myCollider.enabled = false;

        // Marking the form active now, while isTransforming is still set, makes Update skip
        // charging until the transformation ends.
        isAquaticFormActive = true;
        animator.SetFloat("aquaticForm", 1);
    }

    public void AquaticFormTransformationFinished()
    {
        isTransforming = false;
    }

    public void AquaticFormFinished()
    {
        myCollider.enabled = true;
        isAquaticFormInCooldown = true;
        isAquaticFormActive = false;
        animator.SetFloat("aquaticForm", 0);
        // Playing AttackStop and setting isFinishingPounce holds the cougar still until
        // PounceFinished, even though the cooldown has already started.
        animator.Play("AttackStop");

        isFinishingPounce = true;
    }

    public void PounceFinished()
    {
        isFinishingPounce = false;
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();

        attackManager.ResetManager(enemyStatus);
        chargeEnemyAttackManager.ResetManager(enemyStatus);
        // Resets the aquatic cycle so a reused cougar starts in land form with no cooldown.
        isAquaticFormActive = false;
        isAquaticFormInCooldown = false;
        aquaticFormCooldownTimer = 0f;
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

    /// <summary>
    /// A stage wall ends a running charge attack; the roar manager is not told.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("StageWall"))
        {
            if (enemyStatus.isAttacking)
            {
                chargeEnemyAttackManager.FinishedAttacking();
            }
        }
    }

    /// <summary>
    /// Private and not called in this class; it ends an attack run by attackManager, the roar
    /// manager.
    /// </summary>
    private void FinishedMeleeAttacking()
    {
        attackManager.FinishedAttacking();
    }


}
