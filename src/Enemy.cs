/*
 * Runs one enemy's combat life: wiring up its sibling components, waiting between actions, stat
 * and control effects, hits, healing, death and off-screen repositioning. InitializeEnemy must run
 * first, because every other method reads the components and the per-enemy stats copy it caches. A
 * hit is handled in two steps. DoDamageToEnemy reduces health at once and stores the hit in
 * fields. ProcessDamage, reached through ProcessHurt, then shows the number, knockback and hit
 * effect, or runs ProcessDeath.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using Random = UnityEngine.Random;

public class Enemy : MonoBehaviour
{
    // Components

    public EnemyStats enemyBaseStats;
    /// <summary>
    /// Shared flags handed to the movement, health and attack components, so they all read and
    /// write the same state object.
    /// </summary>
    protected EnemyStatus enemyStatus;
    protected EnemyMovement enemyMovement;
    protected EnemyHealthManager healthManager;
    protected EnemyDropSystem dropSystem;
    protected EnemyHitEffectHandler hitEffectHandler;
    protected EnemyStatusEffectManager statusEffectManager;

    // Variables

    [SerializeField] protected EnemyStats currentEnemyStats;

    protected Animator animator;

    protected Rigidbody2D rigidBody;

    protected float checkOffScreenElapsedTime;
    protected float elapsedWaitingTime;

    protected HealingArea currentHealingArea;

    // Used to check if enemy is off screen and needs to be repositioned
    protected Camera mainCamera;
    /// <summary>
    /// Stays true until the enemy is first seen inside the padded screen area, and is set back to
    /// true after each reposition. An enemy is therefore moved only after it has been on screen and
    /// then left it.
    /// </summary>
    protected bool neverEnteredScreen = true;
    protected float checkOffScreenDelay = 0.5f;

    /// <summary>
    /// Set by DoDamageToEnemy and cleared by ProcessDamage. Until then the fields below hold only
    /// the most recent hit.
    /// </summary>
    protected bool shouldProcessDamage;

    protected int damageReceived;
    protected float knockbackReceived;
    protected bool lastDamageCameFromRight;
    protected GameObject hitEffect;
    protected bool displayDamageNumber;
    protected bool damageWasCritical;
    protected Vector3 damageOriginPosition;

    // Parameters

    public GameObject damagePopUpPrefab;
    public GameObject deathEffect;
    public Collider2D crowdCollision;

    public bool doesNotCountTowardsStageProgression;

    public bool isBoss;

    protected virtual void InitializeEnemy()
    {
        // Grab Components and Set them up
        enemyMovement = GetComponent<EnemyMovement>();
        enemyStatus = GetComponent<EnemyStatus>();
        healthManager = GetComponent<EnemyHealthManager>();
        dropSystem = GetComponent<EnemyDropSystem>();
        hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
        statusEffectManager = GetComponent<EnemyStatusEffectManager>();

        mainCamera = Camera.main;

        rigidBody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        // Instantiate makes a separate ScriptableObject copy, so changing movingSpeed here alters
        // neither the shared asset nor other enemies.
        currentEnemyStats = Instantiate(enemyBaseStats);

        enemyMovement.Initialize(currentEnemyStats, enemyStatus);
        healthManager.Initialize(currentEnemyStats, enemyStatus);
        statusEffectManager.Initialize(this);

        EnemyAttackManager[] attackManager = transform.GetComponents<EnemyAttackManager>();
        for(int i = 0; i < attackManager.Length; i++)
        {
            attackManager[i].Initialize(enemyStatus, animator, rigidBody);
        }
    }

    protected virtual void CheckAnimation()
    {
        if(!enemyStatus.isAttacking)
        {
            animator.Play("Walk");
        }
    }

    /// <summary>
    /// Adds frame time while isWaiting is set and clears the flag once
    /// enemyBaseStats.timeBetweenActions is exceeded. With 1.5, waiting ends on the first frame
    /// after 1.5 seconds have added up. Base stats are read, so speed buffs do not change this
    /// delay.
    /// </summary>
    public virtual void ProcessWait()
    {
        if(enemyStatus.isWaiting)
        {
            elapsedWaitingTime += Time.deltaTime;

            if(elapsedWaitingTime > enemyBaseStats.timeBetweenActions)
            {
                elapsedWaitingTime = 0;

                enemyStatus.isWaiting = false;
            }
        }
    }

    protected void ResetWait()
    {
        elapsedWaitingTime = 0f;
        enemyStatus.isWaiting = false;
    }

    /// <summary>
    /// Adds amount times the base speed, so repeated buffs stack linearly: base 4 with amount 0.25
    /// adds 1 each time. Any StatName other than MovementSpeed is ignored.
    /// </summary>
    public void IncreaseStatus(StatName statToIncrease, float amount)
    {
        if(statToIncrease == StatName.MovementSpeed)
        {
            currentEnemyStats.movingSpeed += enemyBaseStats.movingSpeed * amount;
        }
    }

    /// <summary>
    /// Subtracts the same base-scaled step that IncreaseStatus adds, then clamps at zero so speed
    /// never goes negative.
    /// </summary>
    public void DecreaseStatus(StatName statToIncrease, float amount)
    {
        if(statToIncrease == StatName.MovementSpeed)
        {
            currentEnemyStats.movingSpeed -= enemyBaseStats.movingSpeed * amount;

            if(currentEnemyStats.movingSpeed < 0)
            {
                currentEnemyStats.movingSpeed = 0;
            }
        }
    }

    public void ImmobilizeEnemy()
    {
        enemyStatus.isImmobilized = true;
    }

    public void RemoveImmobilization()
    {
        enemyStatus.isImmobilized = false;
    }

    public void DisarmEnemy()
    {
        enemyStatus.cannotAttack = true;
    }

    public void RemoveDisarmStatus()
    {
        enemyStatus.cannotAttack = false;
    }

    public void StunEnemy()
    {
        rigidBody.velocity = Vector2.zero;
        enemyStatus.isStunned = true;
    }

    public void RemoveStun()
    {
        enemyStatus.isStunned = false;
    }

    /// <summary>
    /// Consumes the stored hit once. The number is shown before the death check, so a killing blow
    /// still gets a popup. A dead enemy gets the death hit effect and ProcessDeath, and no
    /// knockback. Knockback and the hurt state apply only to non-boss enemies that are not
    /// mid-attack.
    /// </summary>
    public virtual void ProcessDamage()
    {
        if(shouldProcessDamage)
        {
            shouldProcessDamage = false;

            if (displayDamageNumber)
            {
                SpawnDamageNumber(damageReceived, lastDamageCameFromRight, damageWasCritical, false);
            }

            if (enemyStatus.isDead)
            {
                hitEffectHandler.SpawnHitEffectAtDeath(hitEffect, true);
                ProcessDeath();
                return;
            }

            if (!enemyStatus.isAttacking && !isBoss)
            {
                enemyStatus.isHurt = true;
                ApplyKnockback(knockbackReceived, damageOriginPosition);
            }

            hitEffectHandler.SpawnHitEffect(hitEffect, true);
        }
    }

    /// <summary>
    /// Ignores hits on a dead enemy. The damage-taken bonus is applied first, then a critical
    /// triples the result: 10 damage with a 0.2 bonus becomes 10 + round(2) = 12, or 36 if
    /// critical. If several hits land before ProcessDamage runs, each one reduces health, but only
    /// the last hit's values are shown.
    /// </summary>
    public virtual void DoDamageToEnemy(int damage, float knockbackStrength, Vector2 _damageOriginPosition, bool isCritical, GameObject weaponHitEffect, bool shouldHitEffectRotate, int skillID = -1, bool shouldNotRemoveDamageDebuffs = false, bool shouldNotDisplayDamageNumber = false)
    {
        if (enemyStatus.isDead)
        {
            return;
        }

        damageOriginPosition = _damageOriginPosition;

        bool damageComeFromRight = false;

        if(damageOriginPosition.x > transform.position.x)
        {
            damageComeFromRight = true;
        }

        lastDamageCameFromRight = damageComeFromRight;

        // Get damage Multiplier
        damage += Mathf.RoundToInt((float)damage * statusEffectManager.GetDamageReceivedBonus());

        knockbackReceived = knockbackStrength;
        
        // Without a weapon hit effect, the previous hit's effect and number setting stay in place,
        // and no debuffs are removed.
        if (weaponHitEffect != null)
        {
            hitEffect = weaponHitEffect;

            // Unless this is suppressed, taking damage ends Bleeding, ReelerangMark and Sleep
            // through the status effect manager.
            if (!shouldNotRemoveDamageDebuffs)
            {
                statusEffectManager.RemoveStatusEffectAfterDamage();
            }

            if (!shouldNotDisplayDamageNumber)
            {
                displayDamageNumber = true;
            }
            else
            {
                displayDamageNumber = false;
            }

        }

        damageWasCritical = isCritical;
        if (isCritical)
        {
            FoodSystemManager.instance.ReactToCriticalHit(this);
            StageManager.instance.stageStatsManager.IncreaseCriticalHitsDealt(1);

            damageReceived = damage * 3;
            healthManager.ReduceHealth(damage * 3);

            StageStatsManager.instance.IncreaseDamageDealt(skillID, damage * 3);
        }
        else
        {
            damageReceived = damage;
            healthManager.ReduceHealth(damage);

            StageStatsManager.instance.IncreaseDamageDealt(skillID, damage);
        }

        // The food system receives the damage after the bonus but before the critical tripling.
        FoodSystemManager.instance.ReactToDamageDealtToEnemy(damage, isCritical);

        shouldProcessDamage = true;
    }

    /// <summary>
    /// Runs any pending hit processing. It then ends the hurt state once the body has slowed to 0.1
    /// units per second or less, which is when the knockback has died out.
    /// </summary>
    public virtual void ProcessHurt()
    {
        ProcessDamage();

        if(enemyStatus.isHurt)
        {
            if(rigidBody.velocity.magnitude <= 0.1f)
            {
                enemyStatus.isHurt = false;
            }
        }
    }

    /// <summary>
    /// Reuses a pooled death effect, or creates one and registers it with the pool. It then
    /// notifies the stage manager (with a separate call for the stage's last boss), lets the
    /// healing area and status effects react, and drops items. ResetAfterDeath stays last because
    /// it deactivates the object and replaces its stats.
    /// </summary>
    public virtual void ProcessDeath()
    {
        CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

        // Spawn death effect
        GameObject effect = HitEffectPooler.instance.GetDeathEffectFromPool(false);

        if(effect == null)
        {
            effect = Instantiate(deathEffect, transform.position, Quaternion.identity);
            HitEffectPooler.instance.AddDeathEffectToPool(effect, false);
        }
        else
        {
            effect.transform.position = transform.position;
        }

        effect.SetActive(true);

        if(enemyStatus.isStageLastBoss)
        {
            StageManager.instance.NotifyFinalBossEnemyDeath(transform);
        }
        else
        {
            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);
        }

        if(currentHealingArea != null)
        {
            currentHealingArea.TryToHeal();
        }

        statusEffectManager.ReactToEnemyDeath();

        dropSystem.DropItems(false);

        ResetAfterDeath();
    }

    /// <summary>
    /// Shows the requested amount as a healing popup on the healer's side, then adds it to health.
    /// </summary>
    public virtual void HealEnemy(int amount, Vector2 damageOriginPosition)
    {
        bool damageComeFromRight = false;

        if (damageOriginPosition.x > transform.position.x)
        {
            damageComeFromRight = true;
        }

        SpawnDamageNumber(amount, damageComeFromRight, false, true);

        healthManager.HealHealth(amount);
    }

    /// <summary>
    /// The popup shows the amount returned by HealPercentageHealth.
    /// </summary>
    public virtual void HealEnemyPercentage(float amount, Vector2 damageOriginPosition)
    {
        int healAmount = healthManager.HealPercentageHealth(amount);

        bool damageComeFromRight = false;

        if (damageOriginPosition.x > transform.position.x)
        {
            damageComeFromRight = true;
        }

        SpawnDamageNumber(healAmount, damageComeFromRight, false, true);
    }

    public virtual void RessurectEnemy()
    {
        enemyStatus.isDead = false;
    }

    /// <summary>
    /// Deactivates the object first. It then clears drop roles and status flags, replaces the stats
    /// copy so speed changes from the last life are gone, and refills health.
    /// </summary>
    protected virtual void ResetAfterDeath()
    {
        gameObject.SetActive(false);
        // Reset Components

        dropSystem.SetAsLastWaveEnemy(false);
        dropSystem.SetAsDuplicatedBossEnemy(false);

        enemyStatus.ResetStatusOnDeath();

        currentEnemyStats = Instantiate(enemyBaseStats);
        enemyMovement.Initialize(currentEnemyStats, enemyStatus);

        healthManager.ResetHealth();
    }

    public bool IsEnemyHurt()
    {
        return enemyStatus.isHurt;
    }

    public bool IsEnemyDead()
    {
        return enemyStatus.isDead;
    }

    /// <summary>
    /// Removes the enemy at stage end without the stage notifications, drops or pooling done by
    /// ProcessDeath. Status effects and the healing area still react before the object is
    /// destroyed.
    /// </summary>
    public virtual void ProcessStageEndDeath()
    {
        if(enemyStatus.isDead)
        {
            return;
        }

        GameObject deathEffectVFX = Instantiate(deathEffect, transform.position, Quaternion.identity);



        statusEffectManager.ReactToEnemyDeath();

        if (currentHealingArea != null)
        {
            currentHealingArea.TryToHeal();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Pushes the enemy straight away from the damage origin: the direction points from the enemy
    /// to the origin and the force is negated. Velocity is zeroed first so the impulse replaces the
    /// current motion. Bosses and knockback-immune enemies are unaffected.
    /// </summary>
    public virtual void ApplyKnockback(float knockbackStrength, Vector3 damageOriginPosition)
    {
        // If is last stage boss or mini boss, return
        if(enemyStatus.isStageLastBoss || isBoss)
        {
            return;
        }

        // If cannot receive knockback, return

        if(enemyBaseStats.isImmuneToKnockbacks)
        {
            return;
        }

        Vector2 knockbackDirection = (damageOriginPosition - transform.position).normalized;
        rigidBody.velocity = Vector2.zero;
        rigidBody.AddForce(-knockbackStrength * knockbackDirection, ForceMode2D.Impulse);
    }

    public virtual void ToggleCrowdCollision(bool isActive)
    {
        crowdCollision.enabled = isActive;
        enemyMovement.isAvoidanceActivated = isActive;
    }

    public void ApplyStatusEffect(StatusEffect effect)
    {
        if(!enemyStatus.isDead)
        {
            statusEffectManager.ApplyStatusEffect(effect);
        }
    }

    public void RemoveStatusEffect(string statusEffectName)
    {
        statusEffectManager.RemoveStatusEffect(statusEffectName);
    }

    public void RemoveStatusEffects(List<string> statusEffectNames)
    {
        statusEffectManager.RemoveStatusEffects(statusEffectNames);
    }

    public bool IsAffectedByStatusEffect(string statusEffectName)
    {
        return statusEffectManager.IsAffectedByStatusEffect(statusEffectName);
    }

    public void IncreaseDamageReceivedBonus(float amount)
    {
        statusEffectManager.IncreaseDamageReceivedBonus(amount);
    }

    public void DecreaseDamageReceivedBonus(float amount)
    {
        statusEffectManager.DecreaseDamageReceivedBonus(amount);
    }

    public void IncreaseExtraChanceToReceiveCritical(float amount)
    {
        statusEffectManager.IncreaseExtraChanceToReceiveCritical(amount);
    }

    public void DecreaseExtraChanceToReceiveCritical(float amount)
    {
        statusEffectManager.DecreaseExtraChanceToReceiveCritical(amount);
    }

    public int GetEnemyMaxHealth()
    {
        return healthManager.maxHealth;
    }

    public float GetEnemyMovingSpeed()
    {
        return currentEnemyStats.movingSpeed;
    }

    public float GetExtraChanceToReceiveCritical()
    {
        return statusEffectManager.GetExtraChanceToReceiveCritical();
    }

    public void DefineAsLastStageBoss()
    {
        enemyStatus.isStageLastBoss = true;
        dropSystem.SetAsLastStageBoss();
    }

    public void DefineAsLastWaveEnemy()
    {
        dropSystem.SetAsLastWaveEnemy(true);
    }

    public void DefineAsDuplicatedBoss()
    {
        dropSystem.SetAsDuplicatedBossEnemy(true);
    }

    /// <summary>
    /// Remembered so that either death path can call TryToHeal on this area. LeftHealingArea clears
    /// it.
    /// </summary>
    public void EnteredHealingByDeathArea(HealingArea healingArea)
    {
        currentHealingArea = healingArea;
    }

    public void LeftHealingArea()
    {
        currentHealingArea = null;
    }

    public void GetChestIndex()
    {
        dropSystem.GetChestIndex();
    }

    /// <summary>
    /// Every checkOffScreenDelay seconds, converts the position to screen pixels and counts
    /// anything more than 320 pixels past an edge as off screen. On a 1920-wide screen that means x
    /// at or above 2240, or at or below -320. Bosses and immobilized, stunned or attacking enemies
    /// are never moved.
    /// </summary>
    protected virtual void CheckOffScreenStatus()
    {
        // If is last stage boss, immobilized, stunned or attacking, and boss, return
        if (enemyStatus.isStageLastBoss || isBoss || enemyStatus.isImmobilized || enemyStatus.isStunned || enemyStatus.isAttacking)
        {
            return;
        }

        // Check if enemy is off-screen
        checkOffScreenElapsedTime += Time.deltaTime;
        if (checkOffScreenElapsedTime > checkOffScreenDelay)
        {
            Vector3 enemyPos = mainCamera.WorldToScreenPoint(transform.position);
            bool offScreen = false;

            if (enemyPos.x <= 0 - 320f || enemyPos.x >= Screen.width + 320 || enemyPos.y <= 0 - 320f || enemyPos.y >= Screen.height + 320)
            {
                offScreen = true;
            }

            if (offScreen)
            {
                if (!neverEnteredScreen)
                {
                    StageManager.instance.RepositionEnemy(transform);
                    neverEnteredScreen = true;
                }
            }
            else
            {
                if (neverEnteredScreen)
                {
                    neverEnteredScreen = false;
                }
            }
            checkOffScreenElapsedTime = 0f;
        }

    }

    /// <summary>
    /// Does nothing when damage numbers are turned off in settings. Otherwise it takes a pooled
    /// popup, or creates one at the enemy and adds it to the pool when none is free, then activates
    /// it and sets its text.
    /// </summary>
    protected virtual void SpawnDamageNumber(int damage, bool damageCameFromRight, bool isCritical, bool isHealing)
    {
        if (SettingsManager.instance.LoadDamageNumbersSetting())
        {
            DamagePopUp damageUI = HitEffectPooler.instance.GetDamagePopUpFromPool();

            if (damageUI == null)
            {
                GameObject damageUIObj = Instantiate(damagePopUpPrefab, transform.position, Quaternion.identity);
                damageUI = damageUIObj.GetComponent<DamagePopUp>();

                HitEffectPooler.instance.AddDamagePopUpToPool(damageUI.gameObject);
            }
            else
            {
                damageUI.transform.position = transform.position;
            }

            damageUI.gameObject.SetActive(true);
            damageUI.SetText(damage, damageCameFromRight, isCritical, isHealing);
        }
    }

    public bool IsStageLassBoss()
    {
        return enemyStatus.isStageLastBoss;
    }

    public virtual void ActivateEnemy()
    {
        // Do Nothing But Mini boss needs it
    }
}
