/*
 * An enemy that alternates a charge with a follow-up attack, each run by its own
 * EnemyAttackManager. Every frame it ticks both managers' cooldowns, but only one of them may
 * start an attack: the charge manager while alreadyCharged is false, and attackManager once
 * StartedCharge has set it. StartedAttack clears the flag again. The enemy walks in FixedUpdate
 * only while enemyStatus.isAttacking is false. Touching a StageWall or ProjectileShield trigger
 * during an attack makes the charge manager finish it.
 */
using UnityEngine;

public class ChargeAndAttackEnemy : Enemy
{
    public EnemyAttackManager chargeEnemyAttackManager, attackManager;
    public string attackAnimationName;

    /// <summary>
    /// False routes the next attack attempt to chargeEnemyAttackManager; true routes it to
    /// attackManager with attackAnimationName.
    /// </summary>
    private bool alreadyCharged;

    void Awake()
    {
        InitializeEnemy();
        // Both managers are given the same enemyStatus, animator and rigidBody, so both see the
        // one isAttacking flag that Update and FixedUpdate read.
        chargeEnemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
        attackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    void Start()
    {
        
    }

    protected override void CheckAnimation()
    {
        // Walk is forced only outside attacks, so it never overrides an attack animation that a
        // manager has started.
        if (!enemyStatus.isAttacking)
        {
            animator.Play("Walk");
        }
    }

    void Update()
    {
        ProcessHurt();
        CheckAnimation();
        ProcessWait();
        // Both cooldowns advance every frame, even for the manager that cannot attack this frame.
        chargeEnemyAttackManager.CheckAttackCooldown();
        attackManager.CheckAttackCooldown();

        if (!alreadyCharged)
        {
            chargeEnemyAttackManager.HandleEnemyAttack("Attack");
            return;
        }
        attackManager.HandleEnemyAttack(attackAnimationName);
    }

    void FixedUpdate()
    {
        if (!enemyStatus.isAttacking)
        {
            enemyMovement.Move();
        }
    }

   private void OnTriggerEnter2D(Collider2D collision)
   {
      // Only isAttacking is checked, so this ends the current attack through the charge manager
      // whichever manager started it.
      if (collision.CompareTag("StageWall"))
      {
         if (enemyStatus.isAttacking)
         {
            chargeEnemyAttackManager.FinishedAttacking();
         }
      }

      else if (collision.CompareTag("ProjectileShield"))
      {
         if (enemyStatus.isAttacking)
         {
            chargeEnemyAttackManager.FinishedAttacking();
         }
      }
   }

   /// <summary>
   /// The same checks run each frame of overlap, so an attack that begins while already touching a
   /// wall or shield is also ended.
   /// </summary>
   private void OnTriggerStay2D(Collider2D collision)
   {
      if (collision.CompareTag("StageWall"))
      {
         if (enemyStatus.isAttacking)
         {
            chargeEnemyAttackManager.FinishedAttacking();
         }
      }

      else if (collision.CompareTag("ProjectileShield"))
      {
         if (enemyStatus.isAttacking)
         {
            chargeEnemyAttackManager.FinishedAttacking();
         }
      }
   }

   public override void ProcessDeath()
   {
      CameraShake.instance.ShakeCamera(CameraShakeType.Weak);
      if (deathEffect != null)
      {
         bool isSilent = false;

         // A pooled death effect is reused and moved to the enemy; if the pool returns null, a new
         // one is instantiated here and registered with the pool.
         GameObject deathEffectInPool = HitEffectPooler.instance.GetDeathEffectFromPool(isSilent);

         if (deathEffectInPool == null)
         {
            deathEffectInPool = Instantiate(deathEffect, transform.position, Quaternion.identity);
            HitEffectPooler.instance.AddDeathEffectToPool(deathEffectInPool, isSilent);
         }


         else
         {
            deathEffectInPool.transform.position = transform.position;
         }
         deathEffectInPool.SetActive(true);
      }

      statusEffectManager.ReactToEnemyDeath();
      dropSystem.DropItems(false);
      StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);

      if (currentHealingArea != null)
      {
         currentHealingArea.TryToHeal();
      }
      // The reset runs last, after the drops, the stage notification and the healing area have all
      // been handled.
      ResetAfterDeath();
   }

   protected override void ResetAfterDeath()
   {
      // The base reset runs before both managers are reset with this enemy's status.
      base.ResetAfterDeath();
      chargeEnemyAttackManager.ResetManager(enemyStatus);
      attackManager.ResetManager(enemyStatus);
   }

   private void StartedCharge()
   {
      alreadyCharged = true;
   }

   private void StartedAttack()
   {
      alreadyCharged = false;
   }
}
