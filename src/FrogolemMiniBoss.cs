/*
 * A ranged mini-boss that moves while rangedAttackManager reports no target in range and stands
 * still while attacking or waiting. Update refreshes animation, hurt, off-screen and wait state,
 * then lets the attack manager tick its cooldown and start attacks. On death it shows a pooled
 * effect, drops items, reports to the stage and resets its attack manager along with the base
 * state.
 */
using UnityEngine;

public class FrogolemMiniBoss : Enemy
{
  public EnemyAttackManager rangedAttackManager;
  public SoundEffectsManager soundEffectsManager;
  private void Awake()
  {
    InitializeEnemy();
    // The attack manager shares this enemy's status, animator and rigidbody.
    rangedAttackManager.Initialize(enemyStatus, animator, rigidBody);
  }

  private void Start()
  {
  }

  protected override void CheckAnimation()
  {
    if (!enemyStatus.isAttacking && !enemyStatus.isWaiting)
    {
      animator.Play("Walk");
    }
  }
  private void Update()
  {
    CheckAnimation();
    ProcessHurt();
    CheckOffScreenStatus();

    ProcessWait();

    rangedAttackManager.CheckAttackCooldown();
    rangedAttackManager.HandleEnemyAttack("Attack");
  }

  private void FixedUpdate()
  {
    if (!rangedAttackManager.isTargetInRange && !enemyStatus.isAttacking && !enemyStatus.isWaiting)
    {
      enemyMovement.Move();
      // Crowd collision is on only while the mini-boss is moving.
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
    rangedAttackManager.ResetManager(enemyStatus);
  }

  public override void ProcessDeath()
  {
    CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

    if (deathEffect != null)
    {
      // Reuses a pooled death effect when one is available; otherwise it creates one and adds it
      // to the pool for later deaths.
      GameObject temporaryHitEffect = HitEffectPooler.instance.GetDeathEffectFromPool(true);

      if (temporaryHitEffect == null)
      {
        temporaryHitEffect = Instantiate(deathEffect, transform.position, Quaternion.identity);
        HitEffectPooler.instance.AddDeathEffectToPool(temporaryHitEffect, dropSystem.isFieldMaterial);
      }
      else
      {
        temporaryHitEffect.transform.position = transform.position;
      }
      temporaryHitEffect.SetActive(true);
    }

    statusEffectManager.ReactToEnemyDeath();
    dropSystem.DropItems(false);
    StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);

    if ((currentHealingArea != null))
    {
      currentHealingArea.TryToHeal();
    }

    ResetAfterDeath();
  }

  #region  // Animation Event Functions
  private void FinishedMeleeAttacking()
  {
    // Passes the end of the attack to rangedAttackManager.
    rangedAttackManager.FinishedAttacking();
  }
  #endregion
}
