/*
 * Enemy that uses a single EnemyAttackManager. Update runs the animation, hurt, wait, off-screen,
 * cooldown and attack checks; FixedUpdate walks only while not attacking. ResetAfterDeath clears
 * the manager so a reused instance starts fresh.
 */
using UnityEngine;

public class Maligoon : Enemy
{
    private EnemyAttackManager enemyAttackManager;

    private void Awake() {
        InitializeEnemy();

        enemyAttackManager = GetComponent<EnemyAttackManager>();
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
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
