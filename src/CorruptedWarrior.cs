/*
 * Runs a boss or normal enemy as a state machine: Update advances timers, refreshes the boss
 * health bar and dispatches the current attack, while FixedUpdate moves the rigidbody for walking
 * and the jump. From Walk, DecideNextAttack rolls a weighted attack among learned skills every
 * timeBetweenAttacks seconds, and public steps such as StartJumpAttackMotion or
 * StartSpawningSpikes carry it on until FinishMeleeAttack returns to Walk. The shared elapsedTime
 * times the spawn, the cutting wave and the gap between attacks, so each resets it. Level-ups add
 * or raise skills 1 to 3, changing which attacks exist and their strength.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CorruptedWarrior : CorruptedAdventurer
{
    public GameObject bossHealthBarPrefab;

    public GameObject projectilePrefab;

    public GameObject shockwavePrefab;

    public Transform jumpAttackCircleIndicator;

    public LocalizedString localizedBossName;

    public EnemyAttackManager meleeAttackManager;

    public RangedAttackManager projectileManager;

    public SoundEffectsManager soundEffectsManager;

    public GameObject adventurersTutorialPrefab;

    public float timeToFinishSpawnAnimation;
    public float timeBetweenAttacks;
    public float cuttingWaveAttackDuration;
    public int projectileAmount;
    public float durationUntilJumpAttackLands;
    public GameObject spikePrefab;
    public float impactAttackSpikeSpawnRadius;
    /// <summary>
    /// Level 2 of skill 1 adds 10, so the initial 5 becomes 15.
    /// </summary>
    public int spikeAmount = 5;
    /// <summary>
    /// Seconds between spike spawns; level 3 of skill 1 sets it to 0.25.
    /// </summary>
    public float timeBetweenSpikes = 0.5f;
    protected float spikesElapsedTime;
    private bool isJumpAttackMotionActive;
    private Vector3 jumpDirection;
    private Vector2 jumpSpeed;
    private bool isChargingJumpAttack;
    private float jumpElapsedTime;
    protected bool isSpawningSpikes;
    protected int currentSpikesSpawned;
    protected Vector3 spikeSpawnOrigin;
    /// <summary>
    /// Base duration kept so the level-2 upgrade triples the original value once instead of
    /// compounding.
    /// </summary>
    private float initialCuttingWaveAttackDuration;
    /// <summary>
    /// Alternates cutting waves: when set, the next pick of index 2 is spent clearing it instead of
    /// attacking.
    /// </summary>
    private bool justUsedCuttingWave;
    protected float spikeSizeMultiplier = 1.0f;

    // Boss Health Bar related stuff
    private AreaBossHealthBar healthBar;
    private BossNames bossName = BossNames.CorruptedWarrior;

    private enum BattleState
    {
        Spawn,
        BasicAttack,
        ImpactAttack,
        CuttingWaveAttack,
        JumpAttack,
        Walk,
        Death
    }

    private BattleState currentState;

    void OnDestroy()
    {
        // Stops any looping sound the warrior started so it does not keep playing after the object
        // is gone.
        soundEffectsManager.StopLoopSound();
    }

    void Awake()
    {
        InitializeEnemy();
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);
        projectileManager.Initialize(enemyStatus, animator, rigidBody);
        // Normal enemies start walking with no health bar; area bosses start in Spawn with a bar,
        // which Update and ProcessDeath later rely on being set.
        if (isNormalEnemy)
        {
            //If is a Normal Enemy, then don't use a HealthBar
            currentState = BattleState.Walk;
        }
        else
        {
            //If it's an Area Boss, then show the boss health bar first and the name
            currentState = BattleState.Spawn;
            healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
            healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
            animator.Play("Spawn");
        }

        // Level-ups only ever pick among skill indices 1 to 3, so index 0, the basic attack, is
        // never offered.
        minAdventurerSkillIndex = 1;
        maxAdventurerSkillIndex = 3;
        initialCuttingWaveAttackDuration = cuttingWaveAttackDuration;
        InitializeAdventurerSkills();
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    void Update()
    {
        ProcessWait();
        meleeAttackManager.CheckAttackCooldown();
        projectileManager.CheckAttackCooldown();

        //Updating the Boss Health Bar
        if(!isNormalEnemy && currentState != BattleState.Death)
        {
            // Skipped for normal enemies, which have no bar, and after death, when ProcessDeath
            // has cleared it; e.g. 300 of 1200 health fills 0.25.
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }

        switch (currentState)
        {
            case BattleState.Spawn:
                elapsedTime += Time.deltaTime;
                if(elapsedTime > timeToFinishSpawnAnimation)
                {
                    // Reset so the Walk state's attack timer starts from zero.
                    elapsedTime = 0.0f;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    animator.Play("Walk");
                    currentState = BattleState.Walk;
                    CheckTutorial();
                }
                break;

            case BattleState.BasicAttack:
                meleeAttackManager.HandleEnemyAttack("Attack");
                break;

            case BattleState.ImpactAttack:
                meleeAttackManager.HandleEnemyAttack("ImpactAttack");
                break;

            case BattleState.CuttingWaveAttack:
                projectileManager.HandleEnemyAttack("CuttingWaveAttack");
                // The wave ends on time, not on animation; FinishMeleeAttack then sees this state
                // and finishes the projectile manager rather than the melee one.
                elapsedTime += Time.deltaTime;
                if (elapsedTime > cuttingWaveAttackDuration)
                {
                    elapsedTime = 0.0f;
                    FinishMeleeAttack();
                }
                break;

            case BattleState.JumpAttack:
                //Still uses the other method as ending is similar
                meleeAttackManager.HandleEnemyAttack("JumpAttack");

                if (isChargingJumpAttack)
                {
                    // The indicator follows the player until StopJumpAttackIndicatorChasingPlayer
                    // freezes it; StartJumpAttackMotion then jumps to that frozen spot.
                    jumpAttackCircleIndicator.transform.position = StageManager.instance.player.transform.position;
                }

                if (isJumpAttackMotionActive)
                {
                    // Counted here per frame but compared in FixedUpdate to end the flight.
                    jumpElapsedTime += Time.deltaTime;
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

        // Spike spawning runs apart from the state machine, so a started volley carries on through
        // state changes. With the initial values, 5 spikes at 0.5 s spacing put the fifth about
        // 2.5 s after StartSpawningSpikes.
        if(isSpawningSpikes)
        {
            spikesElapsedTime += Time.deltaTime;
            if(spikesElapsedTime > timeBetweenSpikes)
            {
                spikesElapsedTime = 0.0f;
                SpawnSpike();
                currentSpikesSpawned++;

                // Stops after spikeAmount spikes and resets the count for the next volley.
                if(currentSpikesSpawned >= spikeAmount)
                {
                    currentSpikesSpawned = 0;
                    isSpawningSpikes = false;
                }
            }
        }
    }

    void FixedUpdate()
    {
        switch (currentState)
        {
            case BattleState.Walk:
                enemyMovement.Move();
                break;

            case BattleState.JumpAttack:
                if (isJumpAttackMotionActive)
                {
                    // Reapplied every physics step so the constant speed holds for the whole
                    // flight until jumpElapsedTime passes durationUntilJumpAttackLands.
                    rigidBody.velocity = jumpSpeed;

                    if (jumpElapsedTime > durationUntilJumpAttackLands)
                    {
                        isJumpAttackMotionActive = false;
                        rigidBody.velocity = Vector2.zero;
                    }
                }
                break;
        }
    }

    private void DecideNextAttack()
    {
        elapsedTime += Time.deltaTime;
        // The timer resets before the choice, so an interval with no usable attack costs a full
        // timeBetweenAttacks before the next try.
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0.0f;
            //Attack Selection
            int attackIndex = 0;
            // In melee range the pick is between basic (0) and impact (1); out of range the ranged
            // skills 2 and 3 are used only once one of them is learned, otherwise nothing happens
            // this interval.
            if(meleeAttackManager.isTargetInRange)
            {
                attackIndex = DecideChosenIndex(0, 1);
            }
            else if(skillsLearned.ContainsKey(2) || skillsLearned.ContainsKey(3))
            {
                attackIndex = DecideChosenIndex(2, 3);
            }
            else
            {
                return;
            }

            if (attackIndex == 0)
            {
                animator.Play("Attack");
                currentState = BattleState.BasicAttack;
            }

            if (attackIndex == 1)
            {
                animator.Play("ImpactAttack");
                currentState = BattleState.ImpactAttack;
            }

            if (attackIndex == 2)
            {
                // A second cutting wave in a row is refused: the flag clears and the warrior stays
                // walking until the next interval.
                if(justUsedCuttingWave)
                {
                    justUsedCuttingWave = false;
                }
                else
                {
                    animator.Play("CuttingWaveAttack");
                    currentState = BattleState.CuttingWaveAttack;
                    justUsedCuttingWave = true;
                }              
            }

            if (attackIndex == 3)
            {
                jumpAttackCircleIndicator.gameObject.SetActive(true);
                // Unparented so the indicator stays put in world space instead of moving with the
                // warrior.
                jumpAttackCircleIndicator.parent = null;
                isChargingJumpAttack = true;
                animator.Play("JumpAttack");
                currentState = BattleState.JumpAttack;
            }
        }
    }

    /// <summary>
    /// Weighted random pick among learned indices from minIndex to maxIndex inclusive. Example:
    /// learned 0 and 1 with weights 2 and 1 give a total of 3; a roll of 2.4 fails at 0 (2.4 &lt; 2
    /// is false) and succeeds at 1 (2.4 &lt; 3), returning 1.
    /// </summary>
    protected int DecideChosenIndex(int minIndex, int maxIndex)
    {
        float totalWeight = 0;
        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            //Making the calculation only with known skills
            if (skillsLearned.ContainsKey(i))
            {
                totalWeight += attackWeights[i];
            }
        }

        float randomValue = UnityEngine.Random.Range(0f, totalWeight);
        float accumulatedWeight = 0;

        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            // Unlearned indices add no weight, so their check repeats the previous failed
            // comparison and they are never returned.
            if (skillsLearned.ContainsKey(i))
            {
                accumulatedWeight += attackWeights[i];
            }
            if (randomValue < accumulatedWeight)
            {
                return i;
            }
        }

        // Reached when no index in range is learned, since the total is 0, or when the roll lands
        // exactly on the total; index 0 then plays the basic attack.
        return 0;
    }

    protected override void CheckExpCollectedThresholds()
    {
        base.CheckExpCollectedThresholds();
    }

    protected override void ProcessAdventurerLevelUp()
    {
        //Get the list of possible skills to increase 
        List<int> possibleIndices = new List<int>();
        // Candidates are skills not yet learned or still below level 3, so no skill goes past
        // level 3.
        for (var i = minAdventurerSkillIndex; i < maxAdventurerSkillIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                if (skillsLearned[i] < 3)
                {
                    possibleIndices.Add(i);
                }
            }
            else
            {
                possibleIndices.Add(i);
            }
        }

        //All Skills Maxed
        if (possibleIndices.Count == 0)
        {
            // Returns before the level-up effect, so a fully upgraded warrior shows nothing.
            return;
        }

        //There's upgrades available, therefore there's a unlocked skill to update
        levelUpEffect.SetActive(true);
        levelUpEffect.GetComponent<Animator>().Play("LevelUp", 0, 0.0f);
        // An index into possibleIndices, not a skill number; each candidate is equally likely.
        chosenSkillForLevelUp = UnityEngine.Random.Range(0, possibleIndices.Count);
        if (skillsLearned.ContainsKey(possibleIndices[chosenSkillForLevelUp]))
        {
            skillsLearned[possibleIndices[chosenSkillForLevelUp]]++;
            switch (possibleIndices[chosenSkillForLevelUp])
            {
                //ImpactAttack, Spike Attack
                //level 1 -> level 2 = Spawns Extra Spikes
                //level 2 -> level 3 = Bigger and faster Spikes
                case 1:
                    if (skillsLearned[1] == 2)
                    {
                        spikeAmount += 10;
                    }
                    else if (skillsLearned[1] == 3)
                    {
                        spikeSizeMultiplier = 2.0f;
                        timeBetweenSpikes = 0.25f;
                    }
                    // The animator receives the new level, e.g. 2 after the first upgrade.
                    animator.SetFloat("impactLevel", skillsLearned[1]);
                    break;
                //CuttingWaveAttack, Longer Wave
                //level 1 -> level 2 = Longer Wave
                //level 2 -> level 3 = Nothing
                case 2:
                    if (skillsLearned[2] == 2)
                    {
                        cuttingWaveAttackDuration = initialCuttingWaveAttackDuration * 3;
                    }
                    animator.SetFloat("cuttingWaveLevel", skillsLearned[2]);
                    break;
                //JumpAttack, UpgradedJumpAttack
                case 3:
                    animator.SetFloat("jumpAttackLevel", skillsLearned[3]);
                    break;
            }

        }
        else
        {
            // A new skill starts at level 1 with no stat change; learning 2 or 3 opens the ranged
            // branch of DecideNextAttack.
            skillsLearned.Add(possibleIndices[chosenSkillForLevelUp], 1);
        }
    }

    public void StartSpawningSpikes()
    {
        // The origin is captured once, so every spike of the volley spreads around where it
        // started even if the warrior walks away; resetting the counters restarts a volley already
        // in progress.
        spikeSpawnOrigin = this.transform.position;
        isSpawningSpikes = true;

        spikesElapsedTime = 0.0f;
        currentSpikesSpawned = 0;
    }

    private void SpawnSpike()
    {
        //Randomize the position of the spike
        Vector3 spikePosition = Random.insideUnitCircle * impactAttackSpikeSpawnRadius;
        // The unit-circle point is scaled by the radius and gets z 0 when added to the origin.
        GameObject spawnedSpike = Instantiate(spikePrefab, spikeSpawnOrigin + spikePosition, Quaternion.identity);
        // Multiplies the prefab's own scale, so level 3 doubles it.
        spawnedSpike.transform.localScale *= spikeSizeMultiplier;
    }

    public void StopJumpAttackIndicatorChasingPlayer()
    {
        isChargingJumpAttack = false;
    }

    public void StartJumpAttackMotion()
    {
        jumpElapsedTime = 0.0f;
        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_Jump");
        isJumpAttackMotionActive = true;
        Vector3 targetPosition = jumpAttackCircleIndicator.transform.position;
        // The direction only decides facing; the velocity comes from the raw displacement below.
        jumpDirection = (targetPosition - transform.position).normalized;
        //Only sets the sign of the sprite's x scale to face the jump direction
        //Setting the x, without the y and z wasn't possible
        if (jumpDirection.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            // Keeps the scale's size and only flips its sign; a target straight above or below, x
            // = 0, faces left.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }

        //Calculating the Speed for the RigidBody
        float displacementX = targetPosition.x - transform.position.x;
        // Example: a target 6 units right and 3 up with a 0.5 s flight gives a velocity of (12,
        // 6).
        float displacementY = targetPosition.y - transform.position.y;

        //S = v * t -> v = S / t
        jumpSpeed = new Vector2(displacementX / durationUntilJumpAttackLands, displacementY / durationUntilJumpAttackLands);

    }
    
    public void JumpAttackFinished()
    {
        jumpAttackCircleIndicator.gameObject.SetActive(false);
    }

    public void SpawnShockwave()
    {
        Instantiate(shockwavePrefab, this.transform.position, Quaternion.identity);
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    public override void ProcessDeath()
    {
        if (!isNormalEnemy)
        {
            // The bar is nulled here, which is why Update stops refreshing it in the Death state.
            healthBar.Vanish();
            healthBar = null;
            StageManager.instance.NotifyAreaBossEnemyDeath();

        }

        jumpAttackCircleIndicator.gameObject.SetActive(false);
        statusEffectManager.ReactToEnemyDeath();
        soundEffectsManager.StopLoopSound();
        // The Death state keeps FinishMeleeAttack from switching back to Walk if an attack ends
        // afterwards.
        currentState = BattleState.Death;

        animator.Play("Death");
    }

    /// <summary>
    /// Called by the death animation. Only a boss saves its defeat; every instance is destroyed.
    /// </summary>
    private void DeathAnimationFinished()
    {
        if (!isNormalEnemy)
        {
            // On Easy the defeat is not saved, though the stage still finishes and the chest still
            // spawns.
            if(GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
            {
                SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
            }

            StageManager.instance.AreaBossDeathAnimationFinished();
            StageManager.instance.PlayLastBossDeathEffect(this.transform);
            StageManager.instance.SpawnEndOfStageChest(this.transform);
        }
        Destroy(this.gameObject);
    }

    public void FinishMeleeAttack()
    {
        // The cutting wave belongs to the projectile manager; every other attack belongs to the
        // melee manager.
        if(currentState == BattleState.CuttingWaveAttack)
        {
            projectileManager.FinishedAttacking();
        }
        else
        {
            meleeAttackManager.FinishedAttacking();
        }

        if(currentState == BattleState.JumpAttack)
        {
            JumpAttackFinished();
        }

        if (currentState != BattleState.Death)
        {
            animator.Play("Walk");
            currentState = BattleState.Walk;
        }       
    }

    private void CheckTutorial()
    {
        // Shown once per save and marked seen right away; with no prefab it is neither shown nor
        // marked.
        if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.Adventurers) && adventurersTutorialPrefab != null)
        {
            GameplayUIManager.instance.ShowTutorial(adventurersTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Adventurers, true);
        }
    }
}
