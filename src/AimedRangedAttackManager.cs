/*
 * Extends the ranged attack manager so each shot is aimed at the current target at the moment it
 * fires. HandleEnemyAttack turns toward the target, updates the indicator and starts the attack
 * animation. PrepareAttack switches Update into a tracking mode that re-aims the body and
 * indicator every frame. Each fire path (one point, all points, scatter) first clears that
 * preparing flag and then calls AimAtTarget, which computes firingDirection for the projectiles it
 * spawns. FinishedAttacking also clears the flag, so tracking stops even when no shot is fired.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using FMODUnity;

public class AimedRangedAttackManager : RangedAttackManager
{
    public bool hasPreparationTime;

    /// <summary>
    /// Unit vector from this object toward the jittered aim point. AimAtTarget writes it, and every
    /// projectile spawned in the same fire call reads it.
    /// </summary>
    protected Vector2 firingDirection;

    /// <summary>
    /// Set by PrepareAttack and cleared by any fire method or FinishedAttacking; while it is true,
    /// Update keeps tracking the target.
    /// </summary>
    bool isPreparing;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Tracking runs only during preparation, so the aim follows a moving target until the shot
        // leaves.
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
        }
    }

    public void PrepareAttack()
    {
        isPreparing = true;
    }

    /// <summary>
    /// Starts an attack only when the enemy is free: able to attack, not already attacking, not
    /// waiting, not on cooldown, not dead and not stunned. If the player character is dead, the
    /// target is cleared instead. The cooldown is set as soon as the animation starts, so the call
    /// on the next frame cannot restart it.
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
            // When a target is required, nothing happens until one is in range; it is then locked
            // into currentTarget, which AimAtTarget reads later.
            if (isTargetNeeded)
            {
                if (isTargetInRange)
                {
                    currentTarget = target;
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
                    this.isAttackOnCooldown = true;
                    if (removeCrowdCollisionWhenAttacking)
                    {
                        enemy.ToggleCrowdCollision(false);
                    }
                }
            }
            else
            {
                // With no target required, the attack starts at once, and AimAtTarget will aim at
                // the player.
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
                this.isAttackOnCooldown = true;
                if (removeCrowdCollisionWhenAttacking)
                {
                    enemy.ToggleCrowdCollision(false);
                }
            }        
        }
    }

    /// <summary>
    /// Adds a random offset within a circle of radius imprecision to the target position, then
    /// rotates firePointHolder to face that point. Example: a target at (3,4) seen from the origin
    /// with imprecision 0 gives direction (0.6,0.8) and an angle of about 53.13 degrees.
    /// </summary>
    protected virtual void AimAtTarget()
    {
        // A targetless attack always aims at the player and overwrites whatever currentTarget
        // held.
        if (isTargetNeeded == false)
        {
            currentTarget = StageManager.instance.player.transform;
        }

        Vector2 finalTarget = new Vector2(currentTarget.position.x, currentTarget.position.y) + Random.insideUnitCircle * imprecision;
        firingDirection = (finalTarget - new Vector2(transform.position.x, transform.position.y)).normalized;
        // Atan2 returns radians; multiplying by 180/PI converts them to the degrees that
        // eulerAngles expects.
        firePointHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(firingDirection.y, firingDirection.x) * 180 / Mathf.PI );
    }

    public override void FireProjectile()
    {
        isPreparing = false;
        AimAtTarget();

        // Reuses a pooled projectile with the same prefab name if one is available; otherwise a
        // new one is created and registered so later shots can reuse it.
        GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

        if (bullet == null)
        {
            bullet = Instantiate(projectilePrefab, firingPoints[0].position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, bullet);
        }
        else
        {
            bullet.transform.position = firingPoints[0].position;
        }

        // This hack is here to reset all adjustments the projectile has to its original prefab values. 
        // You cannot immediately call setActive true there for a weird unity bug
        bullet.SetActive(false);
        // The direction is set while the object is inactive, before it is enabled again.
        bullet.GetComponent<EnemyProjectile>().DefineProjectileDirection(firingDirection);
        bullet.SetActive(true);
    }

    public override void FireProjectileFromAllPoints()
    {
        isPreparing = false;
        AimAtTarget();

        // All points share the one firingDirection computed above, so the bullets fly parallel to
        // each other.
        foreach (Transform firePointLocation in firingPoints)
        {
            GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

            if (bullet == null)
            {
                bullet = Instantiate(projectilePrefab, firePointLocation.position, Quaternion.identity);
                EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, bullet);
            }
            else
            {
                bullet.transform.position = firePointLocation.position;
            }

            // This hack is here to reset all adjustments the projectile has to its original prefab values. 
            // You cannot immediately call setActive true there for a weird unity bug
            bullet.SetActive(false);
            bullet.GetComponent<EnemyProjectile>().DefineProjectileDirection(firingDirection);
            bullet.SetActive(true);
        }
    }

    public override void PerformScatterShooting(float timeBetween)
    {
        isPreparing = false;
        // Updates firingDirection and the rotation of firePointHolder before the base scatter
        // routine runs.
        AimAtTarget();
        base.PerformScatterShooting(timeBetween);
    }

    public override void FinishedAttacking()
    {
        // Base cleanup runs first, then tracking is switched off.
        base.FinishedAttacking();
        isPreparing = false;
    }
}
