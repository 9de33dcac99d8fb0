/*
 * Enemy with three attack managers, melee, arching projectile and teleport jump, one of which is
 * chosen each frame by range. Melee is used if its target is in range, otherwise the jump if the
 * teleport manager's target is in range, otherwise the spit attack. All three are set up in Awake,
 * tick their cooldowns every frame and are reset after death. Each is finished by its own
 * animation event.
 */
using UnityEngine;

public class Maligboot : Enemy
{
    public ArchProjectileAttackManager projectileAttackManager;
    public TeleportAttackManager teleportAttackManager;
    public EnemyAttackManager meleeAttackManager;

    public SoundEffectsManager soundEffectsManager;

    private void Awake() {
        InitializeEnemy();

        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
        teleportAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Walk plays only when the enemy is not attacking, so it never cuts off an attack animation.
    /// </summary>
    protected override void CheckAnimation()
    {
        if (!enemyStatus.isAttacking)
        {
            animator.Play("Walk");
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckAnimation();
        ProcessHurt();
        CheckOffScreenStatus();
        ProcessWait();
        
        meleeAttackManager.CheckAttackCooldown();
        projectileAttackManager.CheckAttackCooldown();
        teleportAttackManager.CheckAttackCooldown();

        // Melee has priority, then the jump; the spit attack is the fallback at any other
        // distance.
        if (!meleeAttackManager.isTargetInRange)
        {
            if (!teleportAttackManager.isTargetInRange)
            {
                projectileAttackManager.HandleEnemyAttack("SpitAttack");
            }
            else
            {
                teleportAttackManager.HandleEnemyAttack("JumpAttack");    
            }
        }
        else
        {
            meleeAttackManager.HandleEnemyAttack();
        }
    }

        private void FixedUpdate() {
            if (!enemyStatus.isAttacking)
            {
                enemyMovement.Move();
            }
        }

    /// <summary>
    /// All three managers are reset, since any of them may have been the one attacking.
    /// </summary>
    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        meleeAttackManager.ResetManager(enemyStatus);
        projectileAttackManager.ResetManager(enemyStatus);
        teleportAttackManager.ResetManager(enemyStatus);
    }
    // Animation Event
    private void FinishedMeleeAttacking()
    {
        // Each animation event finishes only the manager whose attack played that animation.
        meleeAttackManager.FinishedAttacking();
    }

    // Animation Event
    private void FinishedRangedAttacking()
    {
        projectileAttackManager.FinishedAttacking();
    }

    // Animation Event
    private void FinishedJumpAttack()
    {
        teleportAttackManager.FinishedAttacking();
    }

}
