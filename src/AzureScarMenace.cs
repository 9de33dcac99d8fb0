/*
 * Runs a boss that walks toward the player and, at fixed intervals, picks an attack by weighted
 * chance: claw or boulders when the melee manager reports the target in range, otherwise beehive
 * throw, beehive bowl or boulders. Update drives a small state machine with Spawn, Walk and Death
 * handled directly. The attack states last until AttackAnimationFinish returns the boss to Walk. A
 * melee manager and an archer-style projectile manager share the enemy's status, animator and
 * rigidbody. Below half health a one-time enrage shortens the attack interval and raises movement
 * speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class AzureScarMenace : Enemy
{
    /// <summary>
    /// Update only acts on Spawn, Walk and Death; while in any attack state no new attack is chosen
    /// and FixedUpdate stops moving the boss until AttackAnimationFinish sets Walk again.
    /// </summary>
    private enum BattleState {
        Spawn,
        BeehiveAttack,
        BeehiveBowl,
        BoulderAttack,
        ChargeAttack,
        MeleeAttack,
        Walk,
        Death
    }

    public GameObject bossHealthBarPrefab;
    public GameObject smallExplosionPrefab;
    public GameObject beehiveThrowPrefab;
    public GameObject beehiveBowlPrefab;
    public GameObject boulderPrefab;
    public GameObject boulderSpawnerPrefab;
    public GameObject throwAttackFirePointHolder;
    public GameObject bowlAttackFirePointHolder;
    public LocalizedString localizedBossName;
    public SoundEffectsManager soundEffectsManager;
    public float timeToFinishSpawnAnimation;
    public float timeBetweenAttacks;
    /// <summary>
    /// Index order matters: DecideNextAttack maps melee index 1 to the claw and 2 to boulders, and
    /// ranged 1, 2 and 3 to throw, bowl and boulders; index 0 in either list starts nothing, so its
    /// weight is the chance of skipping that turn.
    /// </summary>
    public List <float> meleeAttackWeights = new List<float>();
    public List <float> rangedAttackWeights = new List<float>();
    public int boulderAmount;
    public float delayBetweenBoulders;
    public float boulderSummonRadius;

    /// <summary>
    /// Shared by the spawn timer and the attack interval; leaving Spawn resets it to zero so the
    /// first attack waits a full timeBetweenAttacks.
    /// </summary>
    private float elapsedTime;
    private Transform characterTransform;
    private AreaBossHealthBar healthBar;
    private EnemyAttackManager meleeAttackManager;
    private ArchProjectileAttackManager projectileAttackManager;
    private bool isEnraged;
    private BossNames bossName = BossNames.AzureScarMenace;
    private BattleState currentState;

    /// <summary>
    /// Both disable and destroy stop the loop sound, so it cannot keep playing once the boss object
    /// is gone or inactive.
    /// </summary>
    private void OnDisable() {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }

    void Awake ()
    {
        InitializeEnemy();
        // Cached once, so StageManager must already hold the player when this object awakes.
        characterTransform = StageManager.instance.player.transform;
        currentState = BattleState.Spawn;
        // The bar is created here so it exists on the first Update; ProcessDeath clears it to
        // null.
        healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
        healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());

        projectileAttackManager = GetComponent<ArchProjectileAttackManager>();
        meleeAttackManager = GetComponent<EnemyAttackManager>();
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    public string GetBossName() {
        return localizedBossName.GetLocalizedString();
    }

    void Start ()
    {
        
    }
	void Update () {
        CheckHealthForEnraged();

        // Guarded because ProcessDeath nulls healthBar before setting Death; e.g. 300 of 1000
        // health fills the bar to 0.3.
        if (currentState != BattleState.Death) {
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }

        switch (currentState) {
            case BattleState.Spawn:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeToFinishSpawnAnimation) {
                    elapsedTime = 0f;
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    animator.Play("Walk");
                    currentState = BattleState.Walk;
                }
                break;
            case BattleState.Walk:
                DecideNextAttack();
                break;
            case BattleState.Death:
                break;
            default:
                break;
        }
        // Cooldowns, hurt and wait processing run every frame in every state, Death included.
        meleeAttackManager.CheckAttackCooldown();
        projectileAttackManager.CheckAttackCooldown();
        ProcessHurt();
        ProcessWait();
    }

    void FixedUpdate() {
        if (currentState == BattleState.Walk) {
            enemyMovement.Move();
        }
    }

    private void DecideNextAttack() {
        // An attack is considered only after more than timeBetweenAttacks of walking; the timer
        // restarts even when index 0 is rolled and nothing happens.
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks) {
            elapsedTime = 0f;

            float weightsSum = 0;
            int chosenAttack = 0;

            if (!meleeAttackManager.isTargetInRange) {
                for (int i = 0; i < rangedAttackWeights.Count; i++) {
                    weightsSum += rangedAttackWeights[i];
                }
                // Weighted pick: with weights 1, 2, 1, 0 the sum is 4; a roll of 2.5 passes the
                // running sums 1 and then 3, so index 1 is chosen. With all weights zero, or a
                // roll exactly equal to the sum, no index matches and chosenAttack stays 0.
                float randomValue = UnityEngine.Random.Range(0, weightsSum);
                float currentWeightSum = 0;

                for(int i = 0; i < rangedAttackWeights.Count; i++) {
                    currentWeightSum += rangedAttackWeights[i];
                    if (randomValue < currentWeightSum) {
                        chosenAttack = i;
                        break;
                    }
                }

                // Both beehive attacks use the one projectile manager, so each choice sets its
                // fire point and projectile prefab and initializes it again.
                if (chosenAttack == 1) {
                    projectileAttackManager.HandleEnemyAttack("BeehiveThrowAttack");
                    currentState = BattleState.BeehiveAttack;
                    projectileAttackManager.firePointHolder = throwAttackFirePointHolder.transform;
                    projectileAttackManager.projectilePrefab = beehiveThrowPrefab;
                    projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
                } else if (chosenAttack == 2) {
                    projectileAttackManager.HandleEnemyAttack("BeehiveBowlAttack");
                    currentState = BattleState.BeehiveBowl;
                    projectileAttackManager.firePointHolder = bowlAttackFirePointHolder.transform;
                    projectileAttackManager.projectilePrefab = beehiveBowlPrefab;
                    projectileAttackManager.Initialize(enemyStatus, animator, rigidBody);
                } else if (chosenAttack == 3) {
                    // Boulders come from StartSpawningBoulders, not from this line; only the
                    // animation and state change happen here.
                    animator.Play("BoulderAttack");
                    currentState = BattleState.BoulderAttack;
                }
            }
            else {
                for(int i = 0; i < meleeAttackWeights.Count; i++) {
                    weightsSum += meleeAttackWeights[i];
                }
                float randomValue = UnityEngine.Random.Range(0, weightsSum);
                float currentWeightSum = 0;

                for(int i = 0; i < meleeAttackWeights.Count; i++) {
                    currentWeightSum += meleeAttackWeights[i];
                    if (randomValue < currentWeightSum) {
                        chosenAttack = i;
                        break;
                    }
                }

                if (chosenAttack == 1) {
                    meleeAttackManager.HandleEnemyAttack("ClawAttack");
                    currentState = BattleState.MeleeAttack;
                }
                else if (chosenAttack == 2) {
                    animator.Play("BoulderAttack");
                    currentState = BattleState.BoulderAttack;
                }
            }
        }
    }

    private void StartSpawningBoulders() {
        CameraShake.instance.ShakeCamera(CameraShakeType.Medium);
        // The spawner is placed at the player's position at that moment and receives the boulder
        // prefab, delay, count and radius.
        Instantiate(boulderSpawnerPrefab, this.characterTransform.position, Quaternion.identity).GetComponent<AttackSpawner>().DefineParameters(boulderPrefab, delayBetweenBoulders, boulderAmount, boulderSummonRadius, true);
        soundEffectsManager.PlaySound("event:/SFX/Enemies/Mimic/Land");
    }

    /// <summary>
    /// Both managers are told the attack ended, since it is not tracked which one started it.
    /// </summary>
    private void AttackAnimationFinish() {
        meleeAttackManager.FinishedAttacking();
        projectileAttackManager.FinishedAttacking();

        animator.Play("Walk");
        currentState = BattleState.Walk;
    }

    private void ShowBossName() {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    /// <summary>
    /// Clearing the bar before switching to Death keeps Update from writing to it again.
    /// </summary>
    public override void ProcessDeath() {
        healthBar.Vanish();
        healthBar = null;

        soundEffectsManager.StopLoopSound();
        currentState = BattleState.Death;
        StageManager.instance.NotifyAreaBossEnemyDeath();
        statusEffectManager.ReactToEnemyDeath();
        animator.Play("Death");
    }

    void DeathAnimationFinished() {
        // Handles loot
        dropSystem.DropItems(false);

        // Spawn special chest with Equips
        StageManager.instance.SpawnEndOfStageChest(transform);

        // The defeat is saved per chosen class, and only on difficulties other than Easy.
        if(GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
            SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
        }
        StageManager.instance.AreaBossDeathAnimationFinished();
        StageManager.instance.PlayLastBossDeathEffect(transform);

        Destroy(gameObject);
    }

    /// <summary>
    /// Runs once per fight: e.g. at 499 of 1000 health, an interval of 2.6 s becomes 2 s, a moving
    /// speed of 4 becomes 6, and immobilization no longer applies.
    /// </summary>
    private void CheckHealthForEnraged() {
        if (isEnraged) {
            return;
        }

        if ((float)healthManager.currentHealth / (float)healthManager.maxHealth < 0.5f) {
            soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bear_Statue_Growl");
            isEnraged = true;
            timeBetweenAttacks /= 1.3f;
            animator.SetFloat("isEnraged", 1f);
            currentEnemyStats.movingSpeed += currentEnemyStats.movingSpeed * 0.5f;
            statusEffectManager.isImmuneToImmobilization = true;
        }
    }
}
