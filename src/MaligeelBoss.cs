/*
 * Boss that fetches and initializes both a TeleportAttackManager and an
 * ArchProjectileAttackManager, while its Update ticks and triggers only the teleport manager.
 * During an attack, FixedUpdate hands movement to the teleport manager's ProcessFollow instead of
 * normal movement.
 */
using UnityEngine;

public class MaligeelBoss : Enemy
{
    private TeleportAttackManager enemyAttackManager;
    private ArchProjectileAttackManager enemyRangedAttackManager;

    private void Awake() {
        InitializeEnemy();

        enemyAttackManager = GetComponent<TeleportAttackManager>();
        enemyRangedAttackManager = GetComponent<ArchProjectileAttackManager>();
        
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
        enemyRangedAttackManager.Initialize(enemyStatus, animator, rigidBody);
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
        // Only the teleport manager is reset after death.
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
