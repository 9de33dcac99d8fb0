/*
 * Ranged enemy that walks until its target is in range and then stands still. It plays LaserAttack
 * only when it is a full boss, meaning isBoss is set and isMiniBoss is not; every other case uses
 * the default attack animation.
 */
using UnityEngine;

public class Maligrunt : Enemy
{
    private RangedAttackManager enemyAttackManager;

    public bool isMiniBoss;

    private void Awake() {
        InitializeEnemy();

        enemyAttackManager = GetComponent<RangedAttackManager>();
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
        ProcessWait();
        CheckOffScreenStatus();

        enemyAttackManager.CheckAttackCooldown();

        if (isBoss && !isMiniBoss)
        {
            enemyAttackManager.HandleEnemyAttack("LaserAttack");
        }
        else
        {
            enemyAttackManager.HandleEnemyAttack();
        }
    }

    private void FixedUpdate() {
        // Crowd collision is on while the enemy walks and off while it stands in range; the toggle
        // runs on every physics step.
        if (!enemyAttackManager.isTargetInRange)
        {
            enemyMovement.Move();
            ToggleCrowdCollision(true);
        }
        else
        {
            ToggleCrowdCollision(false);
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
