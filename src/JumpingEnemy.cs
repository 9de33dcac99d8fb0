/*
 * Enemy driven by a TeleportAttackManager. Update runs the animation, hurt, wait and off-screen
 * checks, then the cooldown and attack start. FixedUpdate either walks or, during an attack, lets
 * the manager's ProcessFollow move it.
 */
using UnityEngine;
using MoreMountains.Feedbacks;

public class JumpingEnemy : Enemy
{
    private TeleportAttackManager enemyAttackManager;

    private void Awake() {
        InitializeEnemy();

        enemyAttackManager = GetComponent<TeleportAttackManager>();
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        CheckAnimation();
        
        ProcessHurt();
        ProcessWait();
        CheckOffScreenStatus();

        enemyAttackManager.CheckAttackCooldown();

        enemyAttackManager.HandleEnemyAttack();
    }

    private void FixedUpdate() {
        if (!enemyStatus.isAttacking)
        {
            enemyMovement.Move();
        }
        else
        {
            enemyAttackManager.ProcessFollow();
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        // Resetting the manager after the base reset clears its attack state, so a reused enemy
        // starts fresh.
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
