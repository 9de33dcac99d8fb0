/*
 * Attack handling for an enemy that moves onto its target. HandleEnemyAttack starts the attack
 * animation under the usual checks. Private helpers switch both colliders off or on and snap the
 * enemy onto currentTarget. Others turn following on or off, and ProcessFollow carries it out each
 * time it is called.
 */
using UnityEngine;

public class TeleportAttackManager : EnemyAttackManager
{
    public Collider2D enemyTouchCollider;
    public Collider2D enemyCollider;

    public bool followsPosition;

    public float followTime;

    private bool isFollowingTarget;

    /// <summary>
    /// Starts an attack only if the enemy is free: not attacking, waiting, cooling down, dead or
    /// stunned. If a target is needed, it must also be in range and becomes currentTarget;
    /// otherwise currentTarget is left as it is.
    /// </summary>
    public override void HandleEnemyAttack(string attackAnimationName = "Attack")
    {
        if (enemyStatus.cannotAttack)
        {
            return;
        }

        #region NEW MOVEMENT CODE
        // While the player is dead, the target is reset and no attack starts.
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
                    // Cooldown is raised as the animation starts, blocking new attacks until
                    // isAttackOnCooldown is cleared.
                    isAttackOnCooldown = true;

                    if (removeCrowdCollisionWhenAttacking)
                    {
                        enemy.ToggleCrowdCollision(false);
                    }
                }
                else
                {
                    return;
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
        #endregion
    }

    /// <summary>
    /// Moves onto currentTarget on each call while following is on; currentTarget must not be null
    /// then.
    /// </summary>
    public void ProcessFollow()
    {
        if (isFollowingTarget)
        {
            transform.position = currentTarget.position;
        }
    }

    /// <summary>
    /// Turns off both touch damage and body collision until ActivateColliders is called.
    /// </summary>
    private void DeactivateColliders()
    {
        enemyTouchCollider.enabled = false;
        enemyCollider.enabled = false;
    }

    private void ActivateColliders()
    {
        enemyTouchCollider.enabled = true;
        enemyCollider.enabled = true;
    }

    /// <summary>
    /// A single jump to where the target is now, unlike ProcessFollow, which repeats it.
    /// </summary>
    private void TeleportToTargetPosition()
    {
        transform.position = currentTarget.position;
    }

    private void StartFollowingCharacter()
    {
        isFollowingTarget = true;
    }

    private void StopFollowingPlayer()
    {
        isFollowingTarget = false;
    }
}
