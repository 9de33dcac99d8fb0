/*
 * A buffalo enemy that waits until its alert radius first finds a target. After that it attacks
 * through its attack manager and moves whenever it is not attacking. The alert is latched and
 * never cleared here.
 */
using UnityEngine;

public class BuffaloFieldEvent : FieldEvent
{
    public AlertRadiusCollider alertRadius;

    EnemyAttackManager enemyAttackManager;

    bool isAlerted;

    void Awake()
    {
        InitializeEnemy();

        enemyAttackManager = GetComponent<EnemyAttackManager>();

        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {

    }

    protected override void CheckAnimation()
    {
        // Before the alert nothing is played, so the current clip keeps running; after it, Idle
        // plays while waiting and Walk otherwise, unless an attack is running.
        if (!enemyStatus.isAttacking && isAlerted)
        {
            if (!enemyStatus.isWaiting)
            {
                animator.Play("Walk");
            }
            else
            {
                animator.Play("Idle");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();

        CheckAnimation();

        if (!isAlerted)
        {
            if (alertRadius.GetTarget())
            {
                isAlerted = true;
            }
        }
        else
        {
            ProcessWait();
            enemyAttackManager.CheckAttackCooldown();
            enemyAttackManager.HandleEnemyAttack("Attack");
        }
    }

    private void FixedUpdate()
    {
        // Movement is gated by the same alert latch and attack flag as Update.
        if (isAlerted)
        {
            if (!enemyStatus.isAttacking)
            {
                enemyMovement.Move();
            }
        }
    }

    /// <summary>
    /// A wall or a projectile shield cuts a running attack short.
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
