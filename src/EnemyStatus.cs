/*
 * Per-enemy state flags that enemy components read and set to decide whether they can move, attack
 * or act.
 */
using UnityEngine;

public class EnemyStatus : MonoBehaviour
{
    public bool isHurt;
    public bool isDead;
    public bool isAttacking;
    public bool isLookingRight;
    public bool isWaiting;
    public bool isStunned;
    public bool isImmobilized;
    public bool cannotAttack;

    public bool isStageLastBoss;

    /// <summary>
    /// Clears the passing combat flags; isDead, isLookingRight and isStageLastBoss are left as they
    /// are.
    /// </summary>
    public void ResetStatusOnDeath()
    {
        isHurt = false;
        isWaiting = false;
        isStunned = false;
        isImmobilized = false;
        isAttacking = false;
        cannotAttack = false;
    }
}
