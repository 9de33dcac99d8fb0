/*
 * A charging enemy with one EnemyAttackManager, taken from its own GameObject. Each frame it
 * handles hurt, animation, waiting and the attack cooldown, then asks the manager to play
 * "Attack". It moves only while not attacking. A StageWall or ProjectileShield trigger ends a
 * running attack.
 */
using UnityEngine;

public class ChargingEnemy : Enemy
{
   private EnemyAttackManager enemyAttackManager;
   void Awake()
   {
      InitializeEnemy();
      // GetComponent returns null when no EnemyAttackManager is attached, so the Initialize call
      // on the next line requires one on this object.
      enemyAttackManager = GetComponent<EnemyAttackManager>();
      enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
   }

   void Start()
   {
      
   }

   void Update()
   {
      ProcessHurt();
      CheckAnimation();
      ProcessWait();
      enemyAttackManager.CheckAttackCooldown();
      enemyAttackManager.HandleEnemyAttack("Attack");
   }

    void FixedUpdate()
    {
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
