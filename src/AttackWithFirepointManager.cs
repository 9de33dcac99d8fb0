/*
 * Starts an enemy attack that needs no projectile setup. After the cannot-attack and
 * dead-character exits, the attack begins only when the enemy is not attacking, waiting, on
 * cooldown, hurt, dead or stunned. It then faces the target, plays the animation, optionally aims
 * the indicator and raises the cooldown; unlike the other managers, it never assigns
 * currentTarget.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using TMPro;

public class AttackWithFirepointManager : EnemyAttackManager
{
    public Transform firePointHolder;
    public Transform firePoint;
    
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

        if (!enemyStatus.isAttacking && !enemyStatus.isWaiting && !isAttackOnCooldown && !enemyStatus.isHurt && !enemyStatus.isDead && !enemyStatus.isStunned)
        {
            if (isTargetNeeded)
            {
                // A required but out-of-range target leaves every flag untouched, so the attack is
                // retried on the next call.
                if (isTargetInRange)
                {
                    enemyStatus.isAttacking = true;
                    LookAtTarget();
                    animator.Play(attackAnimationName);

                    if(aimIndicatorOnPlayer)
                    {
                        AimIndicator();
                    }

                    isAttackOnCooldown = true;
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

                animator.Play(attackAnimationName);
                isAttackOnCooldown = true;
            }
        }
    }
}
