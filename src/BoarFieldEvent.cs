/*
 * A boar enemy that does no moving of its own in FixedUpdate and attacks in every frame its attack
 * manager allows, playing Idle when not attacking.
 */
using UnityEngine;

public class BoarFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;

    EnemyAttackManager enemyAttackManager;

    bool isAlerted;

    void Awake()
    {
        InitializeEnemy();

        // The attack manager must be on the same object, and it is initialized after
        // InitializeEnemy.
        enemyAttackManager = GetComponent<EnemyAttackManager>();

        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
        
    }

    protected override void CheckAnimation()
    {
        if (!enemyStatus.isAttacking)
        {
            animator.Play("Idle");
        }
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();

        CheckAnimation();

        ProcessWait();
        enemyAttackManager.CheckAttackCooldown();
        enemyAttackManager.HandleEnemyAttack("Attack");
    }

    private void FixedUpdate()
    {

    }

    /// <summary>
    /// Hitting a stage wall or a projectile shield ends an attack in progress early; other triggers
    /// are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("StageWall"))
        {
            if (enemyStatus.isAttacking)
            {
                enemyAttackManager.FinishedAttacking();
            }
        }
        else if (collision.CompareTag("ProjectileShield"))
        {
            if (enemyStatus.isAttacking)
            {
                enemyAttackManager.FinishedAttacking();
            }
        }
    }
}
