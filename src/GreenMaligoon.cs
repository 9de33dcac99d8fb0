/*
 * Walking enemy that stops to attack through an EnemyAttackManager and, from an animation event,
 * summons a maligbone at its current target's position. Update runs the animation, hurt, wait and
 * off-screen checks before the cooldown tick and the attack attempt.
 */
using UnityEngine;

public class GreenMaligoon : Enemy
{
    public GameObject maligbonePrefab;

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

    // Called via Animation 
    private void SummonMaligbone()
    {
        // Spawns at the target's position at the moment of the event; this object is instantiated
        // directly, not taken from the pool.
        Instantiate(maligbonePrefab, enemyAttackManager.GetTarget().position, Quaternion.identity);
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
