/*
 * Drives a bow-using adventurer enemy, either a normal enemy or an area boss, as a state machine
 * advanced each frame in Update. In Idle it picks melee when the target is in melee range, and
 * otherwise a weighted random pick among learned skills. FinishMeleeAttack, called at the end of
 * attacks, returns to Idle or, after enough attacks, starts a coroutine that searches for a
 * wall-free walk destination. The elapsedTime field is shared by the spawn wait, the idle delay,
 * the melee indicator growth and the multi-shot duration, so each transition resets it. Level-ups
 * apply per-skill upgrades at levels 2 and 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Localization;

public class CorruptedArcher : CorruptedAdventurer
{
    #region Cached References

    public GameObject bossHealthBarPrefab;
    public GameObject projectilePrefab;
    public GameObject arrowRainPrefab;
    public GameObject aimedShotPrefab;
    public Transform evadeAttackCircleIndicator;
    public Transform evadeAttackArea;
    public LocalizedString localizedBossName;
    public EnemyAttackManager meleeAttackManager;
    public RangedAttackManager projectileManager;
    public SoundEffectsManager soundEffectsManager;
    public GameObject adventurersTutorialPrefab;
    
    #endregion
    
    #region Fields
    
    public float walkRadius = 4.0f;
    
    public float timeToFinishSpawnAnimation;
    public float timeBetweenAttacks;
    public float multipleShotAttackDuration;
    public int projectileAmount;
    public float durationUntilEvadeAttackLands;
    public float evadeMotionStrength;
    public float walkDuration;

    private BossNames bossName = BossNames.CorruptedArcher;
    private float walkElapsedTime;
    
    public GameObject bigArrowPrefab;
    public float aimedShotExtraArrowsSpawnRadius;

    #region Skill Fields
    
    public float arrowRainSpawnRadius;
    public int arrowRainAmount;
    public float arrowRainDuration;
    /// <summary>
    /// Scale factor applied to each arrow rain instance. It is raised at arrow rain level 3.
    /// </summary>
    protected float arrowRainSizeMultiplier = 1f;
    
    public float timeBetweenExtraArrows = 0.5f;
    protected float extraArrowsSizeMultiplier = 1f;

    private bool isArrowRainActive;
    private float arrowRainElapsedTime;
    protected bool shouldSpawnBigArrowsWithArrowRain;
    protected bool shouldSpawnExtraArrowsDuringAimedShot;
    protected float aimedShotExtraArrowElapsedTime;
    protected bool isSpawningAimedShotExtraArrows;

    protected int currentSpikesSpawned;
    protected Vector3 spikeSpawnOrigin;

    /// <summary>
    /// The flurry fires 24 arrows 15 degrees apart, one every 0.1 seconds.
    /// </summary>
    private float arrowFlurryDelay = 0.1f;
    private float arrowFlurryAngleOffset = 15.0f;
    
    #endregion

    private AreaBossHealthBar healthBar;

    private float initialMultipleShotAttackDuration;
    private bool shouldSpawnArrowFlurry;

    private bool justUsedAimedShot;

    protected int currentAttackAmount;
    /// <summary>
    /// After this many attacks, FinishMeleeAttack sends the archer walking instead of back to Idle.
    /// </summary>
    protected int attackAmountBeforeMoving = 2;

    protected Vector3 currentMovingDestination;

    protected bool finishingMultishot;

    /// <summary>
    /// Editor scale of the melee area indicator, captured in Awake. The basic attack grows the
    /// indicator from zero up to this scale.
    /// </summary>
    protected Vector2 finalIndicatorScale;

    protected bool alreadyShotArrowFlurry;
    
    private BattleState currentState;
    private enum BattleState
    {
        Spawn,
        BasicAttack,
        ArrowRain,
        MultiShot,
        AimedShot,
        Walk,
        Idle,
        Death,
        /// <summary>
        /// No Update case handles this state, so the archer stands still while
        /// DefineWalkDestination searches for a destination.
        /// </summary>
        LookingForPlaceToWalk
    }
    
    #endregion

    #region Methods

    private void OnDestroy()
    {
        // Stops any looping arrow rain sound that would otherwise outlive the archer.
        soundEffectsManager.StopLoopSound();
    }

    private void Awake()
    {
        InitializeEnemy();
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileManager.Initialize(enemyStatus, animator, rigidBody);

        // A normal enemy starts walking with no health bar. A boss plays its spawn animation and
        // creates the boss health bar that Update fills.
        if (isNormalEnemy)
        {
            currentState = BattleState.Walk;
        }
        else
        {
            currentState = BattleState.Spawn;
            healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
            healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
            animator.Play("Spawn");
        }

        // Set before InitializeAdventurerSkills, which rolls skills within this range.
        minAdventurerSkillIndex = 1;
        maxAdventurerSkillIndex = 3;
        // Captured before any level-up, so multi-shot level 2 doubles the original duration
        // instead of compounding.
        initialMultipleShotAttackDuration = multipleShotAttackDuration;
        InitializeAdventurerSkills();

        finalIndicatorScale = evadeAttackArea.localScale;
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    private void Update()
    {
        ProcessWait();
        meleeAttackManager.CheckAttackCooldown();
        projectileManager.CheckAttackCooldown();

        // Skipped after death because ProcessDeath clears healthBar. The float casts avoid integer
        // division: 250 of 1000 health gives 0.25.
        if (!isNormalEnemy && currentState != BattleState.Death)
        {
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }

        // The arrow rain sound loops until arrowRainDuration passes after SpawnArrowRain sets the
        // flag.
        if (isArrowRainActive)
        {
            arrowRainElapsedTime += Time.deltaTime;
            if (arrowRainElapsedTime > arrowRainDuration)
            {
                soundEffectsManager.StopLoopSound();
                isArrowRainActive = false;
            }
        }
        
        switch (currentState)
        {
            // The enemy is immovable during it's spawn
            case BattleState.Spawn:
                // Once the spawn animation time passes the boss becomes Idle, and the attack delay
                // starts from zero.
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeToFinishSpawnAnimation)
                {
                    elapsedTime = 0;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    animator.Play("Idle");
                    currentState = BattleState.Idle;
                    CheckTutorial();
                }
                break;
            
            // Enemy is on it's basic attack. The method never allows the enemy to move during the attack.
            case BattleState.BasicAttack:
                meleeAttackManager.HandleEnemyAttack("Attack");
                elapsedTime += Time.deltaTime;
                // Lerp clamps its factor, so the indicator reaches full size after 1.08 seconds
                // and then stays there. elapsedTime was zeroed when the attack was chosen.
                evadeAttackArea.transform.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedTime / 1.08f);
                break;
            
            case BattleState.ArrowRain:
                meleeAttackManager.HandleEnemyAttack("ArrowRain");
                break;
            
            // The enemy shoots several arrows per second for a moderate duration
            case BattleState.MultiShot:
                // After the duration the stop animation plays. This flag keeps HandleEnemyAttack
                // from being called again until the attack finishes.
                if (!finishingMultishot)
                {
                    projectileManager.HandleEnemyAttack("MultipleShot");
                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > multipleShotAttackDuration)
                    {
                        elapsedTime = 0;
                        finishingMultishot = true;
                        animator.Play("MultipleShotStop");
                    }
                }
                break;
                
            case BattleState.AimedShot:
                meleeAttackManager.HandleEnemyAttack("AimedShot");
                break;
                
            case BattleState.Idle:
                DecideNextAttack();
                break;
            
            case BattleState.Walk:
                walkElapsedTime += Time.deltaTime;
                if (walkElapsedTime > walkDuration)
                {
                    walkElapsedTime = 0.0f;
                    currentState = BattleState.Idle;
                    animator.Play("Idle");
                }
                break;

            case BattleState.Death:
                break;
        }
        
        ProcessHurt();

        // Drops an extra arrow near the player each timeBetweenExtraArrows while an aimed shot is
        // active, but only once aimed shot level 2 is reached.
        if (isSpawningAimedShotExtraArrows)
        {
            aimedShotExtraArrowElapsedTime += Time.deltaTime;
            if (aimedShotExtraArrowElapsedTime > timeBetweenExtraArrows)
            {
                aimedShotExtraArrowElapsedTime = 0f;
                SpawnAimedShotExtraArrow();
            }
        }
    }

    private void FixedUpdate()
    {
        // A walk ends either here on reaching the destination or in Update when walkDuration runs
        // out, whichever comes first.
        if (currentState == BattleState.Walk)
        {
            enemyMovement.MoveToDestination();
            if (enemyMovement.HasReachedCurrentDestination())
            {
                walkElapsedTime = 0.0f;
                currentState = BattleState.Idle;
                animator.Play("Idle");
            }
        }
    }
    
    private void DecideNextAttack()
    {
        // elapsedTime is zero when an attack starts. Only spawn, basic attack and multi-shot
        // advance it, and each resets it before returning to Idle, so this delay starts fresh.
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0;
            int chosenIndex = 0;

            // With the current design, melee attack is never chosen randomly, only if the player is too close
            if (meleeAttackManager.isTargetInRange)
            {
                chosenIndex = 0;
            }
            else
            {
                // With no skill from 1 to 3 learned there is nothing to use at range. The turn is
                // skipped, and since elapsedTime is already zero a full new delay follows.
                if(skillsLearned.ContainsKey(1) || skillsLearned.ContainsKey(2) || skillsLearned.ContainsKey(3))
                    chosenIndex = DecideChosenIndex(1, 3);
                else
                    return;
            }

            if (chosenIndex == 0)
            {
                animator.Play("Attack");
                currentState = BattleState.BasicAttack;
                evadeAttackArea.transform.localScale = Vector2.zero;
                // Detaching the indicator keeps it at the attack spot while the archer moves.
                // FinishMeleeAttack reattaches it.
                evadeAttackCircleIndicator.parent = null;
            }

            if (chosenIndex == 1)
            {
                // Resets the rain timer so the loop sound started here lasts until the coming
                // rain's duration ends.
                isArrowRainActive = false;
                arrowRainElapsedTime = 0;
                soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Corrupted_Archer/Arrow_Rain");
                animator.Play("ArrowRain");
                currentState = BattleState.ArrowRain;
            }
            else if (chosenIndex == 2)
            {
                finishingMultishot = false;
                animator.Play("MultipleShot");
                currentState = BattleState.MultiShot;
            }
            else if (chosenIndex == 3)
            {
                // Extra arrows start only once aimed shot level 2 has set the flag.
                if (shouldSpawnExtraArrowsDuringAimedShot)
                {
                    isSpawningAimedShotExtraArrows = true;
                }
                animator.Play("AimedShot");
                currentState = BattleState.AimedShot;
                justUsedAimedShot = true;
            }

            // Counts toward attackAmountBeforeMoving. FinishMeleeAttack resets the count when a
            // walk starts.
            currentAttackAmount++;
        }
    }
    
    /// <summary>
    /// Weighted random choice among learned indices in minIndex..maxIndex. attackWeights is read by
    /// skill index, so it needs at least maxIndex + 1 entries. Example: weights 2, 1, 1 for skills
    /// 1 to 3, all learned, give a total of 4. A roll of 2.5 passes skill 1's sum of 2 and stops at
    /// skill 2's sum of 3. If no partial sum exceeds the roll, 0 is returned.
    /// </summary>
    protected int DecideChosenIndex(int minIndex, int maxIndex)
    {
        float totalWeight = 0.0f;
        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
                totalWeight += attackWeights[i];
        }
        
        float randomWeight = Random.Range(0.0f, totalWeight);
        float partialSum = 0.0f;
            
        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
                partialSum += attackWeights[i];

            if (randomWeight < partialSum)
            {
                return i;
            }
        }

        return 0;
    }
    
    protected override void CheckExpCollectedThresholds()
    {
        base.CheckExpCollectedThresholds();
    }

    /// <summary>
    /// Uses the same candidate search as the base, but returns when every skill is at level 3 and
    /// applies stat upgrades when a known skill rises. Each upgrade fires once, on the exact level
    /// reached.
    /// </summary>
    protected override void ProcessAdventurerLevelUp()
    {
        List<int> availableSkills = new List<int>();
        for (int i = minAdventurerSkillIndex; i < maxAdventurerSkillIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                if (skillsLearned[i] < 3)
                    availableSkills.Add(i);
            }
            else
            {
                availableSkills.Add(i);
            }
        }

        if (availableSkills.Count == 0)
        {
            Debug.Log("Max level reached");
            return;
        }

        levelUpEffect.SetActive(true);
        // Replays the level-up animation from its start even if the effect was already active.
        levelUpEffect.GetComponent<Animator>().Play("LevelUp", 0, 0);
        chosenSkillForLevelUp = Random.Range(0, availableSkills.Count);

        Debug.Log("Level up! Chosen skill: " + availableSkills[chosenSkillForLevelUp]);
        if (skillsLearned.ContainsKey(availableSkills[chosenSkillForLevelUp]))
        {
            skillsLearned[availableSkills[chosenSkillForLevelUp]]++;
            switch (availableSkills[chosenSkillForLevelUp])
            {
                case 1:
                    Debug.Log("Increase arrow rain skill level");
                    if (skillsLearned[1] == 2)
                    {
                        // Level 2 adds four rain instances to each cast.
                        arrowRainAmount += 4;
                    }
                    else if (skillsLearned[1] == 3)
                    {
                        // Level 3 lengthens the rain by 4 seconds, widens its spread by 1.5 and
                        // enlarges each instance by 20 percent.
                        arrowRainDuration += 4f;
                        arrowRainSpawnRadius += 1.5f;
                        arrowRainSizeMultiplier += 0.2f;
                    }
                    animator.SetFloat("arrowRainLevel", skillsLearned[1]);
                    break;
                
                case 2:
                    Debug.Log("Increase multiple shot skill level");
                    if (skillsLearned[2] == 2)
                    {
                        // Computed from the Awake value, so level 2 makes multi-shot last twice
                        // its original time.
                        multipleShotAttackDuration = initialMultipleShotAttackDuration * 2;
                    }
                    else if (skillsLearned[2] == 3)
                    {
                        // Level 3 adds the arrow flurry fired when multi-shot finishes.
                        shouldSpawnArrowFlurry = true;
                    }
                    animator.SetFloat("multipleShotLevel", skillsLearned[2]);
                    break;
                
                case 3:
                    Debug.Log("Increase aimed shot skill level");
                    if (skillsLearned[3] == 2)
                    {
                        shouldSpawnExtraArrowsDuringAimedShot = true;
                    }
                    else if (skillsLearned[3] == 3)
                    {
                        extraArrowsSizeMultiplier += 0.2f;
                        // Shortens the extra arrow interval by 30 percent, so 0.5 seconds becomes
                        // 0.35.
                        timeBetweenExtraArrows -= (timeBetweenExtraArrows * 0.3f);
                    }
                    break;
                    
            }
        }
        else
        {
            Debug.Log("Learned skill " + availableSkills[chosenSkillForLevelUp]);
            skillsLearned.Add(availableSkills[chosenSkillForLevelUp], 1);
        }
    }
    
    #region Attack

    /// <summary>
    /// Places one rain instance on the player and arrowRainAmount minus one more at random points
    /// within arrowRainSpawnRadius of the player. All of them last arrowRainDuration and use the
    /// level's size multiplier, so an amount of 6 gives one centred plus five scattered.
    /// </summary>
    public void SpawnArrowRain()
    {
        GameObject firstAttackInstance = Instantiate(arrowRainPrefab, StageManager.instance.player.transform.position, Quaternion.identity);
        EnemyAttackWithDuration firstEnemyAttackWithDuration = firstAttackInstance.GetComponent<EnemyAttackWithDuration>();
        firstEnemyAttackWithDuration.DefineParameters(1, 0, 0, arrowRainDuration);
        firstEnemyAttackWithDuration.transform.localScale *= arrowRainSizeMultiplier;
        for (int i = 1; i < arrowRainAmount; i++)
        {
            GameObject attackInstance = Instantiate(arrowRainPrefab, transform.position, Quaternion.identity);
            EnemyAttackWithDuration enemyAttackWithDuration = attackInstance.GetComponent<EnemyAttackWithDuration>();
            // insideUnitCircle is a Vector2, so the offset has zero z and stays in the stage
            // plane.
            Vector3 randomOffset = Random.insideUnitCircle * arrowRainSpawnRadius;
            enemyAttackWithDuration.transform.position = StageManager.instance.player.transform.position + randomOffset;
            enemyAttackWithDuration.DefineParameters(1, 0, 0, arrowRainDuration);
            enemyAttackWithDuration.transform.localScale *= arrowRainSizeMultiplier;
        }
        isArrowRainActive = true;
    }
    
    public void SpawnAimedShot()
    {
        GameObject attackInstance = Instantiate(aimedShotPrefab, transform.position, Quaternion.identity);
        FixedPositionProjectile fixedPositionProjectile = attackInstance.GetComponent<FixedPositionProjectile>();
        // The shot targets where the player stands at the moment it spawns.
        fixedPositionProjectile.DefineProjectileDestination(StageManager.instance.player.transform.position);
    }
    
    private void SpawnAimedShotExtraArrow()
    {
        Vector3 randomOffset = Random.insideUnitCircle * aimedShotExtraArrowsSpawnRadius;
        GameObject attackInstance = Instantiate(bigArrowPrefab, StageManager.instance.player.transform.position + randomOffset, Quaternion.identity);
        attackInstance.transform.localScale *= extraArrowsSizeMultiplier;
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    public override void ProcessDeath()
    {
        // Only a boss has a health bar and stage notifications.
        if (!isNormalEnemy)
        {
            healthBar.Vanish();
            healthBar = null;
            StageManager.instance.NotifyAreaBossEnemyDeath();
        }

        // During a basic attack the indicator may be detached, and destroying the archer would
        // then not remove it, so it is hidden here.
        evadeAttackCircleIndicator.gameObject.SetActive(false);
        statusEffectManager.ReactToEnemyDeath();
        soundEffectsManager.StopLoopSound();
        // Stops the aimed-shot extra arrows, which Update would otherwise keep spawning during the
        // death animation.
        isSpawningAimedShotExtraArrows = false;
        aimedShotExtraArrowElapsedTime = 0f;
        // The Death state makes FinishMeleeAttack skip its return to Idle and makes
        // DefineWalkDestination abandon its walk.
        currentState = BattleState.Death;
        animator.Play("Death");
    }

    /// <summary>
    /// Animation event. Only a boss saves its defeat; every instance is destroyed.
    /// </summary>
    private void DeathAnimationFinished()
    {
        if (!isNormalEnemy)
        {
            // We save the boss state only if we are on higher difficulties. In easy, every time we challenge a boss, it'll count as defeated.
            if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
            {
                SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
            }
            StageManager.instance.AreaBossDeathAnimationFinished();
            StageManager.instance.PlayLastBossDeathEffect(transform);
            StageManager.instance.SpawnEndOfStageChest(transform);
        }
        Destroy(gameObject);
    }
    
    #endregion
    
    #region Evade

    private void ApplyEvadeMotion()
    {
        // Pushes away from the facing side: a positive x scale gives an impulse toward negative x.
        if (transform.localScale.x > 0)
            rigidBody.AddForce(new Vector3(-evadeMotionStrength, 0, 0), ForceMode2D.Impulse);
        else
            rigidBody.AddForce(new Vector3(evadeMotionStrength, 0, 0), ForceMode2D.Impulse);
    }

    private void StopEvadeMotion()
    {
        rigidBody.velocity = Vector3.zero;
    }
        
    // Handle wall collisions during evade
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Zeroes velocity on hitting a stage wall while the basic attack's evade is moving the
        // archer.
        if (collision.CompareTag("StageWall"))
        {
            if (currentState == BattleState.BasicAttack)
            {
                rigidBody.velocity = Vector2.zero;
            }
        }
        else if (collision.CompareTag("ResetCollider"))
        {
            // Touching a reset collider sends the archer to the world origin. A walk also ends
            // there, so the old destination is dropped.
            if (currentState == BattleState.Walk)
            {
                transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                walkElapsedTime = 0.0f;
                currentState = BattleState.Idle;
                animator.Play("Idle");
            }
            else if (currentState == BattleState.BasicAttack)
            {
                transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Repeats the wall stop while contact lasts, so contact that began before the evade still
        // stops it.
        if (collision.CompareTag("StageWall"))
        {
            if (currentState == BattleState.BasicAttack)
            {
                rigidBody.velocity = Vector2.zero;
            }
        }
    }
    
    #endregion

    #region FixedAnimationEvents

    /// <summary>
    /// Handles the end of every attack state, not just melee. It notifies the projectile or melee
    /// manager by state. It then returns to Idle, or begins a walk once attackAmountBeforeMoving
    /// attacks are done, for example after the second attack with the default of 2.
    /// </summary>
    public void FinishMeleeAttack()
    {
        if (currentState == BattleState.MultiShot)
        {
            // The flurry runs only after multi-shot level 3.
            PerformArrowFlurry();
            projectileManager.FinishedAttacking();
        }
        else
            meleeAttackManager.FinishedAttacking();

        if (currentState == BattleState.AimedShot)
        {
            isSpawningAimedShotExtraArrows = false;
            aimedShotExtraArrowElapsedTime = 0f;
        }

        if (currentState == BattleState.BasicAttack)
        {
            elapsedTime = 0;
            // Reattaches the indicator detached when the attack started, centred on the archer.
            evadeAttackCircleIndicator.parent = transform;
            evadeAttackCircleIndicator.transform.localPosition = Vector3.zero;
        }
        
        // After death the state is left untouched so the death animation can finish.
        if (currentState != BattleState.Death)
        {
            if (currentAttackAmount >= attackAmountBeforeMoving)
            {
                currentAttackAmount = 0;
                // Set before the coroutine starts, so Update has no case to run while the
                // destination search spans frames.
                currentState = BattleState.LookingForPlaceToWalk;
                StartCoroutine(DefineWalkDestination());
            }
            else
            {
                animator.Play("Idle");
                currentState = BattleState.Idle;
            }
        }
    }

    private void CheckTutorial()
    {
        // Shown once per save: it is marked seen right away, and only if a tutorial prefab is
        // assigned.
        if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.Adventurers) && adventurersTutorialPrefab != null)
        {
            GameplayUIManager.instance.ShowTutorial(adventurersTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Adventurers, true);
        }
    }

    private void SpawnArrow(Vector3 position, float angle)
    {
        GameObject projectileInstance = Instantiate(projectilePrefab, position, Quaternion.identity);
        EnemyProjectile enemyProjectile = projectileInstance.GetComponent<EnemyProjectile>();
        // The sprite rotation and the flight direction use the same angle in degrees.
        enemyProjectile.transform.eulerAngles = new Vector3(0f, 0f, angle);
        enemyProjectile.DefineProjectileDirection(angle);
    }
    
    private void PerformArrowFlurry()
    {
        if (shouldSpawnArrowFlurry)
        {
            StartCoroutine(SpawnArrowFlurry());
        }
    }
    
    private IEnumerator SpawnArrowFlurry()
    {
        for (int i = 0; i < 24; i++)
        {
            // Atan2(1, 0) is 90 degrees, so the arrows start straight up and step 15 degrees each.
            // The 24 steps cover the full circle over 2.4 seconds.
            SpawnArrow(transform.position, (Mathf.Rad2Deg * (Mathf.Atan2(1.0f, 0.0f))) + (arrowFlurryAngleOffset * i));
            yield return new WaitForSeconds(arrowFlurryDelay);
        }
    }
    
    #endregion

    /// <summary>
    /// Picks a random flat direction and accepts it only if a ray of walkRadius length toward it
    /// hits no StageWall collider, retrying once per frame. A clear first try completes without
    /// yielding.
    /// </summary>
    private IEnumerator DefineWalkDestination()
    {
        // Ensure z is zero
        Vector3 randomDirection = Random.onUnitSphere;
        randomDirection.z = 0.0f;
        // Normalizing after dropping z restores length 1, so the destination lies exactly
        // walkRadius away.
        randomDirection.Normalize();
            
        Vector2 destination = new Vector2
        (
            transform.position.x + randomDirection.x * walkRadius,
            transform.position.y + randomDirection.y * walkRadius
        );
        
        RaycastHit2D hit = Physics2D.Raycast(transform.position, randomDirection, walkRadius, LayerMask.GetMask("StageWall"));
        Debug.DrawLine(transform.position, new Vector3(transform.position.x + randomDirection.x * walkRadius,
            transform.position.y + randomDirection.y * walkRadius, transform.position.z), Color.cyan, 2.0f);
        
        while (hit.collider != null)
        {
            randomDirection = Random.onUnitSphere;
            randomDirection.z = 0.0f;
            randomDirection.Normalize();
            
            destination = new Vector2
            (
                transform.position.x + randomDirection.x * walkRadius,
                transform.position.y + randomDirection.y * walkRadius
            );
        
            hit = Physics2D.Raycast(transform.position, randomDirection, walkRadius, LayerMask.GetMask("StageWall"));
            Debug.DrawLine(transform.position, new Vector3(transform.position.x + randomDirection.x * walkRadius,
                transform.position.y + randomDirection.y * walkRadius, transform.position.z), Color.cyan, 2.0f);

            yield return null;
        }

        // A death during the retry frames cancels the walk.
        if (currentState == BattleState.Death)
            yield break;

        enemyMovement.DefineDestination(destination);
        currentState = BattleState.Walk;
        animator.Play("Walk");
        // Restarting the timer lets walkDuration cap this walk in Update.
        walkElapsedTime = 0.0f;
    }

    #endregion
}
