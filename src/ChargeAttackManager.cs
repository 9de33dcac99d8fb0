/*
 * Runs a charge attack as a phase machine split across Update and FixedUpdate. HandleEnemyAttack
 * enters preparation, during which Update tracks the target until prepareDuration passes; it then
 * locks the target's position and switches to charging. FixedUpdate pushes the rigidbody along the
 * locked direction, capped at chargeSpeed. The charge ends after maxTimeCharging, or after
 * overshootDuration once the enemy gets within 0.05 units of the locked point. FinishedAttacking
 * then clears the phases and puts the enemy into waiting.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using TMPro;

public class ChargeAttackManager : EnemyAttackManager
{
    private bool isPreparing;
    private bool isCharging;
    /// <summary>
    /// Overshooting only has meaning while isCharging is true; it marks the extra run past the
    /// destination.
    /// </summary>
    private bool isOvershooting;

    public float prepareDuration;
    public float overshootDuration;
    public float maxTimeCharging;
    public bool stopImmediately;
    public float chargeSpeed;
    public bool leaveIndicatorOnTheGround;
    public Transform firingPoint;
    public bool ignoreOvershoot;
    /// <summary>
    /// One timer shared by every phase; it is reset to zero at each phase change so each duration
    /// is measured from its own start.
    /// </summary>
    float chargeElapsedTime;
    Vector3 chargingDirection;
    Vector3 chargingDestination;

    /// <summary>
    /// During a charge the indicator is detached from this object, so it would outlive the enemy
    /// unless it is destroyed explicitly here.
    /// </summary>
    private void OnDestroy()
    {
        if(leaveIndicatorOnTheGround)
        {
            Destroy(damageIndicator);
        }
    }

    private void Update()
    {
        if (enemyStatus.isAttacking)
        {
            if (isPreparing)
            {
                LookAtTarget();

                if (aimIndicatorOnPlayer)
                {
                    AimIndicator();
                }

                if (rotateIndicatorToPlayer)
                {
                    RotateIndicator();
                }

                chargeElapsedTime = chargeElapsedTime + Time.deltaTime;

                // For example, with prepareDuration 0.8 the charge begins on the first frame after
                // 0.8 seconds have accumulated.
                if (chargeElapsedTime > prepareDuration)
                {
                    isPreparing = false;
                    isCharging = true;

                    // The destination and direction are fixed at this moment, so target movement
                    // during the charge does not steer it.
                    chargingDestination = currentTarget.position;
                    chargeElapsedTime = 0f;

                    chargingDirection = (chargingDestination - transform.position).normalized;

                    if (leaveIndicatorOnTheGround)
                    {
                        // Detaching the indicator leaves it marking the ground while the enemy
                        // moves away.
                        damageIndicator.transform.parent = null;
                        damageIndicator.SetActive(true);
                    }

                    animator.Play("Attack");
                }
            }
            else if(isCharging)
            {
                // While overshooting, isCharging stays true, so FixedUpdate keeps pushing the
                // enemy past the destination until overshootDuration elapses.
                if (isOvershooting)
                {
                    chargeElapsedTime = chargeElapsedTime + Time.deltaTime;

                    if (chargeElapsedTime > overshootDuration)
                    {
                        FinishedAttacking();
                    }
                }
                else
                {
                    chargeElapsedTime = chargeElapsedTime + Time.deltaTime;

                    if (chargeElapsedTime < maxTimeCharging)
                    {
                        // With ignoreOvershoot set, reaching the destination is never checked and
                        // the charge runs for the full maxTimeCharging.
                        if (!ignoreOvershoot && Vector3.Distance(transform.position, chargingDestination) < 0.05f)
                        {
                            chargeElapsedTime = 0f;
                            isOvershooting = true;
                        }
                    }
                    else
                    {
                        FinishedAttacking();
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (enemyStatus.isAttacking && isCharging)
        {
            // Flips the sprite by the sign of scale.x to face the charge direction, and z scale is
            // forced to 1.
            if (chargingDirection.x > 0)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
            }

            rigidBody.AddForce(chargingDirection * chargeSpeed);

            // Speed is capped after each push. For example, with chargeSpeed 10 a velocity of
            // magnitude 12 is rescaled to 10 in the same direction.
            if (rigidBody.velocity.sqrMagnitude > (chargeSpeed * chargeSpeed))
            {
                rigidBody.velocity = rigidBody.velocity.normalized * chargeSpeed;
            }
        }
    }

    /// <summary>
    /// Only the target-required branch runs StartCharge. The other branch just plays the animation,
    /// so the preparation and charge phases in Update never begin.
    /// </summary>
    public override void HandleEnemyAttack(string attackAnimationName = "Attack")
    {
        if (enemyStatus.cannotAttack)
        {
            return;
        }

        if (StageManager.instance.IsCharacterDead())
        {
            ResetTarget();

            return;
        }

        if (!enemyStatus.isAttacking && !enemyStatus.isWaiting && !isAttackOnCooldown && !enemyStatus.isDead && !enemyStatus.isStunned)
        {
            if (isTargetNeeded)
            {
                if (isTargetInRange)
                {
                    currentTarget = target;

                    enemyStatus.isAttacking = true;

                    StartCharge();

                    isAttackOnCooldown = true;

                    if (removeCrowdCollisionWhenAttacking)
                    {
                        enemy.ToggleCrowdCollision(false);
                    }
                }
            }
            else
            {
                enemyStatus.isAttacking = true;
                LookAtTarget();


                if (aimIndicatorOnPlayer)
                {
                    AimIndicator();
                }

                if (rotateIndicatorToPlayer)
                {
                    RotateIndicator();
                }

                animator.Play(attackAnimationName);

                isAttackOnCooldown = true;

                if (removeCrowdCollisionWhenAttacking)
                {
                    enemy.ToggleCrowdCollision(false);
                }
            }
        }
    }

    void StartCharge()
    {
        isPreparing = true;

        animator.Play("Charge");

        if(leaveIndicatorOnTheGround)
        {
            damageIndicator.SetActive(true);
        }
    }

    /// <summary>
    /// Only clears the in-range flag, so currentTarget keeps its last value.
    /// </summary>
    public override void ResetTarget()
    {
        isTargetInRange = false;
    }

    /// <summary>
    /// The indicator is reattached to firingPoint at zero local offset, ready for the next charge.
    /// Without stopImmediately, the rigidbody keeps its momentum after the charge. Setting
    /// isWaiting blocks HandleEnemyAttack until that flag is cleared.
    /// </summary>
    public override void FinishedAttacking()
    {
        if (leaveIndicatorOnTheGround)
        {
            damageIndicator.SetActive(false);

            damageIndicator.transform.parent = firingPoint;
            damageIndicator.transform.localPosition = Vector3.zero;
        }

        if (stopImmediately)
        {
            rigidBody.velocity = Vector2.zero;
        }

        chargeElapsedTime = 0f;

        isOvershooting = false;
        isCharging = false;

        enemyStatus.isAttacking = false;

        enemyStatus.isWaiting = true;

        if (removeCrowdCollisionWhenAttacking)
        {
            enemy.ToggleCrowdCollision(true);
        }
    }
}
