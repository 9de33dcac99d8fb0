/*
 * Runs the Great Maligmic area boss as a state machine: after a timed spawn it walks, and every
 * timeBetweenAttacks seconds rolls a weighted attack or, after six counted attacks, a suction
 * attack. Timed attacks play a Stop animation when their duration ends, and AttackAnimationFinish
 * returns to Walk. During suction the enabled collider lets GoldCollectionCollider feed
 * IncreaseGoldCollected, which speeds the boss at each 2000-gold threshold. On death,
 * SpawnAgrianaEvent returns all collected gold as one collectable, and DeathAnimationFinished
 * saves the defeat and destroys the boss.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class GreatMaligmic : Enemy
{
    /// <summary>
    /// Index 0 maps to no attack, 1 to shockwave, 2 to laser and 3 to projectile; any further index
    /// starts nothing.
    /// </summary>
    public List<float> attackWeights = new List<float>();

    public GameObject projectilePrefab;

    public GameObject bossHealthBarPrefab;

    public GameObject smallExplosionPrefab;

    public GameObject shockwavePrefab;

    public GameObject laserPrefab;

    public GameObject laserExplosionPrefab;

    public GameObject agrianaUnlockEvent;

    public GameObject goldCollectablePrefab;

    public LocalizedString localizedBossName;

    public Collider2D suctionCollider;
    
    public Transform laserFiringPoint;
    public ArchProjectileAttackManager archProjectileManager;
    public SoundEffectsManager soundEffectsManager;

    public float timeToFinishSpawnAnimation;
    public float timeBetweenAttacks;
    public float suctionAttackDuration;
    public float projectileAttackDuration;
    public float laserAttackDuration;
    public float laserRadius;
    public int projectileAmount;

    private float elapsedTime;
    private Transform characterTransform;
    /// <summary>
    /// Sum of all gold sucked in, shown in the Inspector; it becomes the amount of the single
    /// collectable dropped on death.
    /// </summary>
    [SerializeField]
    private int goldCollected;
    /// <summary>
    /// Keeps ActivateSuctionCollider from replaying the sound and re-enabling the collider during
    /// one suction.
    /// </summary>
    private bool isSuctionActive;


    /// <summary>
    /// Starts at 0, so the first gold received always triggers a speed-up.
    /// </summary>
    private int currentGoldThreshold;
    /// <summary>
    /// Counts shockwave, laser and projectile attacks; at 6 the next decision forces suction.
    /// </summary>
    private int attackCounter;

    // Boss Health Bar related stuff
    private AreaBossHealthBar healthBar;
    private BossNames bossName = BossNames.GreatMaligmic;

    private enum BattleState
    {
        Spawn,
        ShockwaveAttack,
        LaserAttack,
        ProjectileAttack,
        SuctionAttack,
        Walk,
        Death
    }

    private BattleState currentState;

    private void OnDisable()
    {
        // The loop is stopped on both disable and destroy.
        soundEffectsManager.StopLoopSound();
    }

    void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    void Awake()
    {
        InitializeEnemy();
        archProjectileManager.Initialize(enemyStatus, animator, rigidBody);
        // Always a boss, so the health bar is created unconditionally; Update and ProcessDeath
        // expect it to exist.
        currentState = BattleState.Spawn;

        //If it's an Area Boss, then show the boss health bar first and the name
        healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
        healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    void Update()
    {
        //Updating the Boss Health Bar
        if (currentState != BattleState.Death)
        {
            // Guarded because ProcessDeath clears the bar as it enters Death.
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }

        switch (currentState)
        {
            case BattleState.Spawn:
                //Maligmic Plays Spawn Animation
                //During Spawn Animation, Camera Shakes
                //After the animation, the CameraShake ends and its attacks begin
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeToFinishSpawnAnimation)
                {
                    // Reset so the attack timer in Walk begins at zero.
                    elapsedTime = 0.0f;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    animator.Play("Walk");
                    currentState = BattleState.Walk;
                }
                break;

            case BattleState.LaserAttack:
                //While doing attack, increase elapsed time and wait until the attack is finished
                elapsedTime += Time.deltaTime;
                // Only the Stop animation is played here; the state stays LaserAttack until
                // AttackAnimationFinish switches to Walk.
                if (elapsedTime > laserAttackDuration)
                {
                    elapsedTime = 0.0f;
                    animator.Play("LaserAttackStop");
                }
                break;

            case BattleState.ProjectileAttack:
                //While doing attack, increase elapsed time and wait until the attack is finished
                elapsedTime += Time.deltaTime;
                if (elapsedTime > projectileAttackDuration)
                {
                    elapsedTime = 0.0f;
                    animator.Play("ProjectileAttackStop");
                }
                break;

            case BattleState.SuctionAttack:
                //While doing attack, increase elapsed time and wait until the attack is finished
                elapsedTime += Time.deltaTime;
                if (elapsedTime > suctionAttackDuration)
                {
                    elapsedTime = 0.0f;
                    // Disabling the collider ends gold collection; clearing the flag lets the next
                    // suction activate again.
                    isSuctionActive = false;
                    suctionCollider.enabled = false;
                    animator.Play("SuctionAttackStop");

                }
                break;

            case BattleState.Walk:
                DecideNextAttack();
                break;

            case BattleState.Death:
                //Death animation does not call for the idle state
                break;
        }

        ProcessHurt();
    }

    void FixedUpdate()
    {
        switch (currentState)
        {
            case BattleState.Walk:
                enemyMovement.Move();
                break;
        }
    }

    private void DecideNextAttack()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0.0f;

            // Checked before the roll: after six counted attacks the next decision is always
            // suction, and the counter restarts.
            if (attackCounter >= 6)
            {
                attackCounter = 0;
                soundEffectsManager.StopLoopSound();
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Pre_Attack_Roar");
                animator.Play("SuctionAttackStart");
                currentState = BattleState.SuctionAttack;
                return;
            }

            // Roulette pick over attackWeights. Example: weights 0, 1, 1, 2 total 4; a roll of 2.5
            // passes indices 0 to 2 and stops at 3 (2.5 < 4), the projectile attack.
            float totalWeight = 0;

            for (int i = 0; i < attackWeights.Count; i++)
            {
                totalWeight += attackWeights[i];
            }

            // Stays 0, which starts no attack, if index 0 is picked or the roll equals the total;
            // the boss then waits another interval.
            int attackIndex = 0;

            float randomValue = UnityEngine.Random.Range(0f, totalWeight);
            float accumulatedWeight = 0;

            for (int i = 0; i < attackWeights.Count; i++)
            {
                accumulatedWeight += attackWeights[i];
                if (randomValue < accumulatedWeight)
                {
                    attackIndex = i;
                    break;
                }
            }

            // Shockwave has no timer in Update and stays in its state until AttackAnimationFinish.
            if (attackIndex == 1)
            {
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Pre_Attack_Roar");
                attackCounter++;
                soundEffectsManager.StopLoopSound();
                animator.Play("ShockwaveAttack");
                currentState = BattleState.ShockwaveAttack;
            }

            if (attackIndex == 2)
            {
                attackCounter++;
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Pre_Attack_Roar");
                soundEffectsManager.StopLoopSound();
                animator.Play("LaserAttackStart");
                currentState = BattleState.LaserAttack;
            }

            if (attackIndex == 3)
            {
                attackCounter++;
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Pre_Attack_Roar");
                soundEffectsManager.StopLoopSound();
                animator.Play("ProjectileAttackStart");
                currentState = BattleState.ProjectileAttack;
            }
        }
    }
    
    public void ActivateSuctionCollider()
    {
        if(!isSuctionActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Gold_Suction");
            isSuctionActive = true;
            suctionCollider.enabled = true;
        }
    }

    private void AttackAnimationFinish()
    {
        animator.Play("Walk");
        currentState = BattleState.Walk;
    }

    private void SpawnShockWave()
    {
        Instantiate(shockwavePrefab, this.transform.position, Quaternion.identity);
    }

    private void SpawnAgrianaEvent()
    {
        
        // A Farm level of -1 runs the unlock branch; saving 0 sends every later death to the else
        // branch.
        if (SaveStateManager.instance.LoadBuildingLevel(BuildingNames.Farm) == -1)
        {
            Instantiate(agrianaUnlockEvent, this.transform.position, Quaternion.identity);
            SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 0);
            GameplayManager.instance.hasUnlockedExtraContent = true;

            //Erasing the DropSystem Drop from the base class
            dropSystem.DropItems(false);

            //Dropping the GoldCollectables correctly
            GameObject coinCollectable = Instantiate(goldCollectablePrefab, this.transform.position, Quaternion.identity);
            coinCollectable.transform.parent = StageManager.instance.collectiblesHolder.transform;

            //This is the same logic as DropSystem, to compute in which direction it will fly towards
            float verticalForce = Random.Range(-1f, 1f);
            // Random offset of up to 1 unit on each axis from the boss.
            float horizontalForce = Random.Range(-1f, 1f);
            Vector3 randomVector = new Vector3(horizontalForce, verticalForce, 0f);
            Vector3 finalDestination = this.transform.position + randomVector;

            //Setting the Collectable properly
            GoldCollectable collectable = coinCollectable.GetComponent<GoldCollectable>();
            // All collected gold goes into this one collectable.
            collectable.goldAmount = goldCollected;

            //Spawning the Collectable’s Projectile
            collectable.LaunchProjectile(finalDestination);
            StageManager.instance.SpawnEndOfStageChest(this.transform);
        }
        else
        {
            //If the UnlockScene has been seen already, give normal Gold Powerups
            dropSystem.DropItems(false);

            //Dropping the GoldCollectables correctly
            GameObject coinCollectable = Instantiate(goldCollectablePrefab, this.transform.position, Quaternion.identity);
            coinCollectable.transform.parent = StageManager.instance.collectiblesHolder.transform;

            float verticalForce = Random.Range(-1f, 1f);
            float horizontalForce = Random.Range(-1f, 1f);
            Vector3 randomVector = new Vector3(horizontalForce, verticalForce, 0f);
            Vector3 finalDestination = this.transform.position + randomVector;

            //Setting the Collectable properly
            GoldCollectable collectable = coinCollectable.GetComponent<GoldCollectable>();
            collectable.goldAmount = goldCollected;

            //Spawning the Collectable’s Projectile
            collectable.LaunchProjectile(finalDestination);
            StageManager.instance.SpawnEndOfStageChest(this.transform);
            // Only this branch calls DeathAnimationFinished itself.
            DeathAnimationFinished();
        }
        
    }

    private void FireLaser()
    {
        soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Laser");
        GameObject laserPrefabSpawned = Instantiate(laserPrefab, laserFiringPoint.position, Quaternion.identity);
        MaligmicLaserAttack maligmicLaserAttack = laserPrefabSpawned.GetComponent<MaligmicLaserAttack>();
        maligmicLaserAttack.DefineOriginPoint(laserFiringPoint.position);
        // The aim point is the player's position plus a random offset within laserRadius; the
        // explosion spawns there at once.
        Vector2 laserDestination = new Vector2(StageManager.instance.player.transform.position.x, StageManager.instance.player.transform.position.y) + Random.insideUnitCircle * laserRadius;
        maligmicLaserAttack.DefineEndPoint(laserDestination);
        Instantiate(laserExplosionPrefab, laserDestination, Quaternion.identity);
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    public override void ProcessDeath()
    {
        // Undoes the gold speed-ups so the death animation plays at normal speed.
        animator.speed = 1;
        healthBar.Vanish();
        healthBar = null;
        soundEffectsManager.StopLoopSound();
        currentState = BattleState.Death;
        StageManager.instance.NotifyAreaBossEnemyDeath();
        statusEffectManager.ReactToEnemyDeath();
        animator.Play("Death");
    }

    private void DeathAnimationFinished()
    {
        // Saved on every difficulty, unlike CorruptedWarrior, which skips Easy.
        SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
        StageManager.instance.AreaBossDeathAnimationFinished();
        StageManager.instance.PlayLastBossDeathEffect(this.transform);
        Destroy(this.gameObject);
    }

    public void IncreaseGoldCollected(int amount)
    {
        // Called once per collectable by GoldCollectionCollider.
        goldCollected += amount;
        CheckGoldCollectedThresholds();
    }

    private void CheckGoldCollectedThresholds()
    {
        // One step per call: going from 50 to 5050 gold moves the threshold only from 2000 to
        // 4000, and the next gain steps again.
        if(goldCollected >= currentGoldThreshold)
        {
            currentGoldThreshold += 2000;
            animator.speed += 0.25f;
            // Animator speed rises linearly by 0.25, while moving speed compounds: 4 becomes 5,
            // then 6.25.
            currentEnemyStats.movingSpeed += currentEnemyStats.movingSpeed * 0.25f;
        }
    }
}
