/*
 * Runs one enemy's attack cycle. A trigger-radius script reports targets through DefineTarget and
 * ResetTarget. The enemy's per-frame logic calls HandleEnemyAttack, which checks the shared
 * EnemyStatus flags, faces the target, places or rotates an optional indicator, plays the attack
 * animation and starts the cooldown. FinishedAttacking ends the swing and sets isWaiting.
 * CheckAttackCooldown then clears the cooldown once the attack is over. Initialize must run before
 * any other call, because every path reads enemyStatus, animator, rigidBody or enemy.
 */
using UnityEngine;

public class EnemyAttackManager : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// When set, crowd collision is turned off as an attack starts and turned back on in
    /// FinishedAttacking.
    /// </summary>
    public bool removeCrowdCollisionWhenAttacking;
    public Transform firingPointHolder;
    public bool hasStopAnimation;

    protected Enemy enemy;
    protected EnemyStatus enemyStatus;
    protected Animator animator;
    protected Rigidbody2D rigidBody;

    /// <summary>
    /// Seconds that must pass after an attack has finished before HandleEnemyAttack accepts a new
    /// one.
    /// </summary>
    public float attackCooldown;
     public bool isTargetInRange;
    public bool isAttackOnCooldown;

    public float attackMovementStrength;

    public bool aimIndicatorOnPlayer;
    public bool rotateIndicatorToPlayer;
    public GameObject damageIndicator;
    public bool cannotChangeLookingDirection;

    /// <summary>
    /// When false, the enemy attacks without a reported target and aims at StageManager's player
    /// instead.
    /// </summary>
    public bool isTargetNeeded = true;

    /// <summary>
    /// Cooldown timer. It only grows in CheckAttackCooldown while an attack is not running.
    /// </summary>
    protected float elapsedTime;

    /// <summary>
    /// Target copied from target when an attack starts. ResetTarget does not clear it, so it keeps
    /// the last locked target.
    /// </summary>
    protected Transform currentTarget;

    /// <summary>
    /// Stores the shared components and caches the Enemy on the same object, which is needed for
    /// crowd-collision toggling.
    /// </summary>
    public virtual void Initialize(EnemyStatus status, Animator _animator, Rigidbody2D _rigidBody)
    {
        enemyStatus = status;
        animator = _animator;
        rigidBody = _rigidBody;

        enemy = GetComponent<Enemy>();
    }

    /// <summary>
    /// Used when the enemy is reused. It clears the cooldown and the reported target and hides the
    /// indicator, but leaves elapsedTime and currentTarget as they are.
    /// </summary>
    public virtual void ResetManager(EnemyStatus status)
    {
        enemyStatus = status;
        isAttackOnCooldown = false;

        isTargetInRange = false;
        target = null;

        if(damageIndicator != null)
        {
            damageIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// Reports are ignored while the character is dead, so no new target is set after the player
    /// dies.
    /// </summary>
    public virtual void DefineTarget(Transform _target)
    {
        if (StageManager.instance.IsCharacterDead())
        {
            return;
        }

        isTargetInRange = true;
        target = _target;
    }

    public virtual Transform GetTarget()
    {
        return currentTarget;
    }

    public virtual void ResetTarget()
    {
        isTargetInRange = false;
        target = null;
    }

    /// <summary>
    /// The gates apply in order: the cannotAttack flag, then player death (which also drops the
    /// target), then a busy, waiting, cooling, dead or stunned state. With a target needed, nothing
    /// happens until isTargetInRange is true. Otherwise both branches do the same steps: mark
    /// attacking, face, place or rotate the indicator, play the animation, start the cooldown, and
    /// optionally drop crowd collision.
    /// </summary>
    public virtual void HandleEnemyAttack(string attackAnimationName = "Attack")
    {
        if(enemyStatus.cannotAttack)
        {
            // Cannot do an attack right now
            return;
        }

        if (StageManager.instance.IsCharacterDead())
        {
            ResetTarget();
            return;
        }

        if (enemyStatus.isAttacking || enemyStatus.isWaiting || isAttackOnCooldown || enemyStatus.isDead || enemyStatus.isStunned)
        {
            return;
        }

        if (isTargetNeeded)
        {
            if (isTargetInRange)
            {
                // Locking the target here keeps later dash movement aimed at it even if the target
                // leaves the radius mid-attack.
                currentTarget = target;

                enemyStatus.isAttacking = true;

                if(!cannotChangeLookingDirection)
                {
                    LookAtTarget();
                }

                if(aimIndicatorOnPlayer)
                {
                    AimIndicator();
                }

                if(rotateIndicatorToPlayer)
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
        else
        {
            enemyStatus.isAttacking = true;

            if (!cannotChangeLookingDirection)
            {
                LookAtTarget();
            }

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

    /// <summary>
    /// Snaps the indicator onto the reported target, or onto the player when no target is needed.
    /// </summary>
    protected virtual void AimIndicator()
    {
        if (isTargetNeeded)
        {
            damageIndicator.transform.position = target.position;
        }
        else
        {
            damageIndicator.transform.position = StageManager.instance.player.transform.position;
        }        
    }

    /// <summary>
    /// Mirrors the firing point holder's x scale to match the body's facing, then sets its z
    /// rotation to the angle toward the aim point. For example, a point straight above gives
    /// Atan2(1, 0) = 90 degrees. A point to the left gives 180.
    /// </summary>
    protected virtual void RotateIndicator()
    {
        Vector3 difference;

        if (isTargetNeeded)
        {
            difference = target.transform.position - transform.position;

            if (transform.localScale.x < 0)
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(firingPointHolder.localScale.x) * -1, firingPointHolder.localScale.y, 0);
            }
            else
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(firingPointHolder.localScale.x), firingPointHolder.localScale.y, 0);
            }

            firingPointHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(difference.y, difference.x) * 180 / Mathf.PI);
        }
        else
        {
            difference = StageManager.instance.player.transform.position - transform.position;

            if (transform.localScale.x < 0)
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(firingPointHolder.localScale.x) * -1, firingPointHolder.localScale.y, 0);
            }
            else
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(firingPointHolder.localScale.x), firingPointHolder.localScale.y, 0);
            }

            firingPointHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(difference.y, difference.x) * 180 / Mathf.PI);
        }        
    }

    /// <summary>
    /// Fetches EnemyStatus itself when Initialize has not run yet, so this can be called that
    /// early.
    /// </summary>
    public virtual void InterruptAttack()
    {
        if(enemyStatus == null)
        {
            enemyStatus = GetComponent<EnemyStatus>();
        }
        enemyStatus.isAttacking = false;
    }

    /// <summary>
    /// Equal x positions fall to LookLeft. With a target needed but none set, facing is left
    /// unchanged.
    /// </summary>
    protected void LookAtTarget()
    {
        if (isTargetNeeded)
        {
            if (target != null)
            {
                if (target.transform.position.x > transform.position.x)
                {
                    LookRight();
                }
                else
                {
                    LookLeft();
                }
            }
        }
        else
        {
            if (StageManager.instance.player.transform.position.x > transform.position.x)
            {
                LookRight();
            }
            else
            {
                LookLeft();
            }
        }
    }

    /// <summary>
    /// The facing flag and the sign of the x scale are kept in step, so sprites and child objects
    /// flip together.
    /// </summary>
    private void LookRight()
    {
        enemyStatus.isLookingRight = true;

        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
    }

    private void LookLeft()
    {
        enemyStatus.isLookingRight = false;

        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
    }

    #region Handle Attack Cooldown

    /// <summary>
    /// Called every frame. The timer does not run during the attack itself. With attackCooldown 1.5
    /// at 60 frames per second, about 91 frames after the attack finishes the enemy may attack
    /// again.
    /// </summary>
    public virtual void CheckAttackCooldown()
    {
        if (isAttackOnCooldown && !enemyStatus.isAttacking)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > attackCooldown)
            {
                isAttackOnCooldown = false;
                elapsedTime = 0.0f;
            }
        }
    }

    #endregion

    public virtual void ResetToInitialValues()
    {
        enemyStatus.isAttacking = false;
        isAttackOnCooldown = false;

        ResetTarget();
    }

    /// <summary>
    /// Setting isWaiting makes HandleEnemyAttack and EnemyMovement skip this enemy for as long as
    /// it stays true. Zeroing velocity stops any dash from ApplyAttackMovement carrying on.
    /// </summary>
    public virtual void FinishedAttacking()
    {
        enemyStatus.isAttacking = false;
        enemyStatus.isWaiting = true;

        rigidBody.velocity = Vector2.zero;

        if (removeCrowdCollisionWhenAttacking)
        {
            enemy.ToggleCrowdCollision(true);
        }

        if(hasStopAnimation)
        {
            animator.Play("Stop");
        }
    }

    /// <summary>
    /// Dashes at attackMovementStrength toward the target locked in at attack start (currentTarget), or toward
    /// target when no target was locked in (isTargetNeeded off).
    /// </summary>
    protected virtual void ApplyAttackMovement()
    {
        Transform dashTarget = currentTarget != null ? currentTarget : target;
        Vector2 direction = (dashTarget.position - transform.position).normalized;
        // The direction is normalised, so the dash speed equals attackMovementStrength however far
        // away the target is.
        rigidBody.velocity = direction * attackMovementStrength;
    }
}
