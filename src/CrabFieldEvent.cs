/*
 * Drives a crab enemy that alternates between an exposed phase, where it walks and attacks, and a
 * hidden phase of fixed length, then emerges again. Awake sets up the attack manager. Update picks
 * the animation, checks for the alert, runs attacks and counts time toward each phase switch.
 * FixedUpdate moves the body only when it is exposed, alerted and not attacking. The
 * isChangingState flag freezes both loops during a Hide or Emerge transition until
 * ChangingStateFinished clears it.
 */
using UnityEngine;

public class CrabFieldEvent : FieldEvent
{
    /// <summary>
    /// Only consulted when not a normal enemy; a target reported by it is what first wakes the crab
    /// up.
    /// </summary>
    public AlertRadiusCollider alertRadius;
    public EnemyAttackManager attackManager;
    /// <summary>
    /// Normal enemies skip the alert check entirely, because Awake marks them alerted.
    /// </summary>
    public bool isNormalEnemy;
    public SoundEffectsManager soundEffectsManager;
    public Collider2D touchCollider;
    public Collider2D myCollider;
    /// <summary>
    /// Seconds spent hidden before Emerge plays, measured with the same elapsedTime as the exposed
    /// phase.
    /// </summary>
    public float hideDuration = 6.0f;
    /// <summary>
    /// Seconds of exposed, alerted time before Hide plays; the switch also waits until no attack is
    /// running.
    /// </summary>
    public float timeToHide;
    private bool isAlerted;
    private bool isHiding;
    /// <summary>
    /// Set at each Hide or Emerge. While true, Update and FixedUpdate skip all behavior and
    /// CheckAnimation leaves the transition clip alone. Only ChangingStateFinished resets it.
    /// </summary>
    private bool isChangingState;
    /// <summary>
    /// One timer serves both phases; it is zeroed at every switch so each phase counts from zero.
    /// </summary>
    private float elapsedTime;

    private void Awake()
    {
        InitializeEnemy();
        // Must come after InitializeEnemy, which supplies the status, animator and rigidbody
        // passed here.
        attackManager.Initialize(enemyStatus, animator, rigidBody);

        if (isNormalEnemy)
        {
            isAlerted = true;
        }
    }

    private void Start()
    {
    }

    protected override void CheckAnimation()
    {
        if (isChangingState)
        {
            return;
        }

        // Idle until alerted. Walk is requested only when neither attacking nor hidden, so attack
        // and hide clips are not replaced.
        if (!isAlerted)
        {
            animator.Play("Idle");
        }
        else if (!enemyStatus.isAttacking && !isHiding)
        {
            animator.Play("Walk");
        }
    }

    private void Update()
    {
        CheckAnimation();
        // Hurt handling runs before the state-change guard, so damage still resolves during a Hide
        // or Emerge.
        ProcessHurt();

        if (isChangingState)
        {
            return;
        }

        if (!isHiding)
        {
            if (isNormalEnemy)
            {
                ProcessWait();
                attackManager.CheckAttackCooldown();
                attackManager.HandleEnemyAttack("Attack");
            
                elapsedTime += Time.deltaTime;
                // The timer keeps counting through an attack. With timeToHide 4, a crab that is
                // mid-attack at 4.2 s hides on the first frame after the attack ends.
                if(elapsedTime > timeToHide && !enemyStatus.isAttacking)
                {
                    elapsedTime = 0.0f;
                    isChangingState = true;
                    isHiding = true;
                    animator.Play("Hide");
                }
            }
            else
            {
                if (!isAlerted)
                {
                    // Unalerted crabs neither attack nor run their timer until the alert radius
                    // reports a target.
                    if (alertRadius.GetTarget())
                    {
                        isAlerted = true;
                    }
                }
                else
                {
                    ProcessWait();
                    attackManager.CheckAttackCooldown();
                    attackManager.HandleEnemyAttack("Attack");

                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > timeToHide && !enemyStatus.isAttacking)
                    {
                        elapsedTime = 0.0f;
                        isChangingState = true;
                        isHiding = true;
                        animator.Play("Hide");
                    }
                }
            }
        }
        else
        {
            // While hidden, no attacks or cooldown checks run. After hideDuration (6 s by default)
            // the crab emerges and the timer restarts for the next exposed phase.
            elapsedTime += Time.deltaTime; 
            if (elapsedTime > hideDuration)
            {
                elapsedTime = 0.0f;
                isChangingState = true;
                isHiding = false;
                animator.Play("Emerge");
            }
        }
    }

    private void FixedUpdate()
    {
        if (isChangingState)
        {
            return;
        }

        if (!isHiding)
        {
            // Movement is physics-step work. It is blocked while attacking, so attacks play in
            // place.
            if (isNormalEnemy)
            {
                if (!enemyStatus.isAttacking)
                {
                    enemyMovement.Move();
                }
            }
            else
            {
                if (isAlerted && !enemyStatus.isAttacking)
                {
                    enemyMovement.Move();
                }
            }
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        // Resets the attack manager after the base reset.
        attackManager.ResetManager(enemyStatus);
    }

    public override void ProcessDeath()
    {
        if (isNormalEnemy)
        {
            // Normal-enemy death plays the pooled effect, drops items, reports to StageManager and
            // may trigger a heal, then resets instead of destroying the object.
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

            if (deathEffect != null)
            {
                GameObject deathEffectObject = HitEffectPooler.instance.GetDeathEffectFromPool();

                if (deathEffectObject == null)
                {
                    deathEffectObject =
                        Instantiate(deathEffect, transform.position, Quaternion.identity);
                    // A newly created effect is added to the pool so later deaths can reuse it.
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

            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);

            if (currentHealingArea != null)
            {
                currentHealingArea.TryToHeal();
            }

            ResetAfterDeath();
        }
        else
        {
            // Field-event death destroys the object, and NotifySpawner lets its spawner place a
            // new event first.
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

            NotifySpawner();

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Turns off the body collider and the touch collider together.
    /// </summary>
    private void DeactivateColliders()
    {
        myCollider.enabled = false;
        touchCollider.enabled = false;
    }

    private void ActivateColliders()
    {
        myCollider.enabled = true;
        touchCollider.enabled = true;
    }

    /// <summary>
    /// Ends a Hide or Emerge transition, letting Update and FixedUpdate act again.
    /// </summary>
    private void ChangingStateFinished()
    {
        isChangingState = false;
    }
}
