/*
 * Shared public flags describing what a character is currently doing or undergoing, such as
 * moving, hurt, stunned, paused, or in an event. Other components read and write them; the class
 * holds no logic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterStatus : MonoBehaviour
{
    public bool isLookingRight;
    public bool isMoving;
    public bool isAttacking;
    public bool isHurt;

    public bool justBlockedAttack;
    public bool isInHurtKnockback = false;
    public bool isDead;
    public bool isDashing;

    public bool isGamePaused;
    public bool isInSpecialAnimation;
    public bool isUsingSkill;
    public bool isLevelingUp;

    public bool isImmobilized;
    public bool isStunned;
    public bool isInvulnerable;

    public bool isBeingControlledByGamepad;
    public bool isEndingStage;
    public bool isInEvent;
}
