/*
 * Runs a spellcaster enemy that acts either as an area boss with a health bar or as a normal
 * walking enemy. Update drives a state machine: in Walk it counts down and picks a weighted random
 * attack among learned skills, and each attack state hands an animation name to
 * meleeAttackManager. The public spawn methods, PerformAttack and FinishMeleeAttack create the
 * effects and return the enemy to Walk. Judgment, holy rain and healing wave keep spawning on
 * their own timers in Update after the state has changed. Level-ups add skills or raise their
 * levels, which changes the counts, sizes and intervals the spawn methods read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CorruptedCleric : CorruptedAdventurer
{
    public GameObject bossHealthBarPrefab;

    public GameObject judgmentLaserPrefab;
    public GameObject holyRainPrefab;
    public GameObject healingWavePrefab;
    public Transform buffBurstCircleIndicator;
    /// <summary>
    /// Scales each spawned buff burst and compounds onto the indicator scale; raised only at buff
    /// burst levels 2 and 3.
    /// </summary>
    private float buffBurstSizeMultiplier = 1f;
    /// <summary>
    /// Scales each judgment laser; raised by 0.5 at judgment level 3.
    /// </summary>
    protected float judmentLaserSizeMultiplier = 1f;
    public Transform buffBurstArea;
    public LocalizedString localizedBossName;
    public ConnectedShield divineShieldBuff;

    public EnemyAttackManager meleeAttackManager;

    public SoundEffectsManager soundEffectsManager;

    public GameObject adventurersTutorialPrefab;

    // Internal
    BossNames bossName = BossNames.CorruptedCleric;

    /// <summary>
    /// Only Walk moves the enemy and picks new attacks; Idle, DivineShield and Death do nothing in
    /// the per-frame switch.
    /// </summary>
    enum BattleState { Spawn, BuffBurst, HealingWave, Judgment, HolyRain, DivineShield, Walk, Idle, Death };
    public float timeToFinishSpawnAnimation;

    public float timeBetweenAttacks;
    public float timeBetweenJudmentLasers = 1f;
    public float timeBetweenHolyPillars = .5f;
    public GameObject buffBurstPrefab;
    public GameObject holyPillarPrefab;
    protected float holyPillarsSizeMultiplier = 1f;
    public float holyRainPillarsSpawnRadius;
    public float judmentSpawnRadius;
    public int judmentLaserAmount;
    public float judmentLaserDuration;
    /// <summary>
    /// Stays true while more lasers are due from the Update timer; while it or isHolyRainActive is
    /// set, DecideNextAttack limits or skips its choices.
    /// </summary>
    bool isJudmentActive;
    float judmentElapsedTime;
    /// <summary>
    /// Flips after every laser, so lasers come from alternate sides; it starts false, so the first
    /// laser spawns on the right of the player and travels left.
    /// </summary>
    protected bool judgmentLaserShouldGoRight;
    protected int currentJudmentLasersSpawned;
    protected bool shouldSpawnHolyPillarsDuringHolyRain;
    protected float holyRainHolyPillarElapsedTime;
    protected bool isSpawningHolyRainHolyPillars;
    public float holyRainAttackDuration;
    float holyRainElapsedTime;
    bool isHolyRainActive;
    public int healingWaveAmount;
    public float timeBetweenHealingWaves;
    public int healingAmount;
    bool isHealingWaveActive;
    float healingWaveElapsedTime;
    int currentHealingWavesSpawned;
    AreaBossHealthBar healthBar;
    protected int attackAmountBeforeDivineShield = 3;
    public int divineShieldEnemyAmount;
    /// <summary>
    /// Counts attacks chosen since the last divine shield; the shield resets it to 0 and the shared
    /// increment then makes it 1.
    /// </summary>
    protected int currentAttackAmount;

    /// <summary>
    /// Full size of the buff burst area, read in Awake before anything shrinks it; it is the end
    /// point of the grow animation in Update.
    /// </summary>
    protected Vector2 finalIndicatorScale;
    BattleState currentState;
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }
    private void Awake()
    {
        InitializeEnemy();

        // Needs enemyStatus, animator and rigidBody, so it must come after InitializeEnemy.
        meleeAttackManager.Initialize(enemyStatus, animator, rigidBody);

        if (isNormalEnemy)
        {
            currentState = BattleState.Walk;
        }
        else
        {
            currentState = BattleState.Spawn;
            // Only the boss variant gets a health bar, so every later use of healthBar is guarded
            // by isNormalEnemy.
            healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
            healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
            animator.Play("Spawn");
        }

        // the the bosses skills are from 0 to 4
        minAdventurerSkillIndex = 0;
        maxAdventurerSkillIndex = 4;

        // create an instance of the divine shield buff instead of using the same scriptable object for all instances
        divineShieldBuff = Instantiate(divineShieldBuff);
        // Each instance's copy takes its connection count from this field; level-ups change the
        // field and copy it here again.
        divineShieldBuff.connectionAmount = divineShieldEnemyAmount;

        InitializeAdventurerSkills(); // NOTE: Must be done after setting the min and max skill index

        // Taken after the skill setup and before the first buff burst, which resets buffBurstArea
        // to zero scale.
        finalIndicatorScale = buffBurstArea.localScale;
    }

    /// <summary>
    /// Learns skill 0 at level 1, then makes skillAmountLearnedAtSpawn random draws from 1 to 4. On
    /// a repeat it scans upward from the draw for the first unknown index. Example: known {0,2},
    /// draw 2, so 2 is skipped and 3 is added. A repeat of 4 restarts the scan at 0 and so adds the
    /// lowest unknown skill. A repeat of 3 while 3 and 4 are both known adds nothing.
    /// </summary>
    protected override void InitializeAdventurerSkills()
    {
        // always learn the first skill
        skillsLearned.Add(0, 1); // buff burst skill level 1

        // learn the other skills depending on what was defined in the skillAmountLearnedAtSpawn variable
        for (int i = 0; i < skillAmountLearnedAtSpawn; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so the draw is 1 to
            // 4.
            int randomValue = Random.Range(minAdventurerSkillIndex + 1, maxAdventurerSkillIndex + 1);
            if (skillsLearned.ContainsKey(randomValue)) // if the adventurer already kas the skill, level down the minimum skill level
            {
                // special case, when maxAdventurerSkillIndex chosen
                if (randomValue == maxAdventurerSkillIndex)
                {
                    randomValue = minAdventurerSkillIndex;
                }

                for (int j = randomValue; j <= maxAdventurerSkillIndex; j++) // start looking from randomValue because it is the lowest the randomValue can be
                {
                    // found the first skill that the adventurer didnt knew yet
                    if (!skillsLearned.ContainsKey(j))
                    {
                        skillsLearned.Add(j, 1);
                        break;
                    }
                }
            }
            else
            {
                skillsLearned.Add(randomValue, 1);
            }
        }
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    /// <summary>
    /// Each frame runs the wait and cooldown processing, the health bar, the state action, the hurt
    /// processing and then the three spawn timers, which run in any state.
    /// </summary>
    void Update()
    {
        ProcessWait();

        meleeAttackManager.CheckAttackCooldown();

        // if its not a normal enemy and is not defeted yet
        if (!isNormalEnemy && currentState != BattleState.Death)
        {
            // The float cast makes the ratio fractional, for example 250 of 1000 gives 0.25.
            healthBar.UpdateHealthBarFill(healthManager.currentHealth / (float)healthManager.maxHealth);
        }

        switch (currentState)
        {
            case BattleState.Spawn:
                {
                    // elapsedTime is shared with DecideNextAttack and the buff burst growth, so it
                    // is zeroed before Walk begins.
                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > timeToFinishSpawnAnimation)
                    {
                        elapsedTime = 0;

                        CameraShake.instance.StopShakingCamera();
                        StageManager.instance.AreaBossSpawnAnimationFinished();

                        animator.Play("Walk");
                        currentState = BattleState.Walk;

                        CheckTutorial();
                    }
                    break;
                }
            case BattleState.BuffBurst:
                {
                    meleeAttackManager.HandleEnemyAttack("Attack");

                    elapsedTime += Time.deltaTime;
                    // Vector3.Lerp clamps its factor, so the area grows from zero to full size
                    // over 1.52 seconds and then holds. At 0.76 seconds it is at half size.
                    // elapsedTime was zeroed when the attack was chosen.
                    buffBurstArea.transform.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedTime / 1.52f);
                    break;
                }
            case BattleState.Judgment:
                {
                    meleeAttackManager.HandleEnemyAttack("Judgment");
                    break;
                }
            case BattleState.HealingWave:
                {
                    meleeAttackManager.HandleEnemyAttack("HealingWave");
                    break;
                }
            case BattleState.HolyRain:
                {
                    meleeAttackManager.HandleEnemyAttack("HolyRain");
                    break;
                }
            case BattleState.Walk:
                {
                    DecideNextAttack();
                    break;
                }
            case BattleState.Idle:
                break;
            case BattleState.Death:
                break;
        }

        ProcessHurt();

        // Each SpawnHolyRain call restarts this window; pillars drop every timeBetweenHolyPillars
        // seconds until holyRainAttackDuration passes.
        if (isHolyRainActive)
        {
            holyRainElapsedTime += Time.deltaTime;
            if (isSpawningHolyRainHolyPillars)
            {
                holyRainHolyPillarElapsedTime += Time.deltaTime;
                if (holyRainHolyPillarElapsedTime > timeBetweenHolyPillars)
                {
                    holyRainHolyPillarElapsedTime = 0;
                    SpawnHolyRainHolyPillar();
                }
            }
            if (holyRainElapsedTime > holyRainAttackDuration)
            {
                holyRainElapsedTime = 0;
                isHolyRainActive = false;
            }
        }

        // Adds one laser every timeBetweenJudmentLasers seconds until SpawnJudgmentLaser reaches
        // its count and clears the flag.
        if (isJudmentActive)
        {
            judmentElapsedTime += Time.deltaTime;
            if (judmentElapsedTime > timeBetweenJudmentLasers)
            {
                judmentElapsedTime = 0;
                SpawnJudgmentLaser();
            }
        }
        if (isHealingWaveActive)
        {
            healingWaveElapsedTime += Time.deltaTime;
            if (healingWaveElapsedTime > timeBetweenHealingWaves)
            {
                healingWaveElapsedTime = 0;
                SpawnHealingWave();
            }
        }

    }

    /// <summary>
    /// Movement runs on the physics step and only while walking, so the enemy stands still during
    /// attacks and death.
    /// </summary>
    private void FixedUpdate()
    {
        if (currentState == BattleState.Walk)
        {
            enemyMovement.Move();
        }
    }

    /// <summary>
    /// Waits timeBetweenAttacks seconds in Walk. In melee range it chooses from skills 0 to 4, or
    /// only 0 and 1 while judgment or holy rain is still running. Out of range it chooses only from
    /// 2 to 4, and it skips the turn if none are learned or one of those attacks is running. A
    /// skipped turn has already zeroed the timer, so the full wait starts again.
    /// </summary>
    void DecideNextAttack()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0;
            int nextAttackIndex = 0; // 0 buff burst, 1 heal wave, 2 judgment, 3 holy rain, 4 divine shield

            // check if in melee attack range
            if (meleeAttackManager.isTargetInRange)
            {
                if (isJudmentActive || isHolyRainActive)
                {
                    // only static attacks
                    if (skillsLearned.ContainsKey(1)) // heal wave skill
                    {
                        // Skill 0 is always learned, so this is a weighted choice between buff
                        // burst and healing wave.
                        nextAttackIndex = DecideChosenIndex(0, 1);
                    }
                    else
                    {
                        nextAttackIndex = 0;
                    }
                }
                else if (skillsLearned.ContainsKey(1) || skillsLearned.ContainsKey(2) || skillsLearned.ContainsKey(3) || skillsLearned.ContainsKey(4))
                {
                    nextAttackIndex = DecideChosenIndex(0, 4);
                }
                else
                {
                    nextAttackIndex = 0;
                }
            }
            else
            {
                if (isJudmentActive || isHolyRainActive)
                {
                    return; // do nothing
                }
                else if (skillsLearned.ContainsKey(1) || skillsLearned.ContainsKey(2) || skillsLearned.ContainsKey(3) || skillsLearned.ContainsKey(4))
                {
                    nextAttackIndex = DecideChosenIndex(2, 4);
                }
                else
                {
                    return; // do nothing
                }
            }

            // check which attack chosen
            if (nextAttackIndex == 0)
            {
                // The indicator is hidden again by SpawnBuffBurst or on death.
                buffBurstCircleIndicator.gameObject.SetActive(true);

                animator.Play("Attack");
                currentState = BattleState.BuffBurst;
                buffBurstArea.transform.localScale = Vector2.zero;
            }
            else if (nextAttackIndex == 1)
            {
                // Clears the previous cast's counters; the first SpawnHealingWave call sets the
                // flag again.
                isHealingWaveActive = false;
                healingWaveElapsedTime = 0;
                currentHealingWavesSpawned = 0;

                animator.Play("HealingAura");
                currentState = BattleState.HealingWave;
            }
            else if (nextAttackIndex == 2)
            {
                isJudmentActive = false;
                judmentElapsedTime = 0;
                currentJudmentLasersSpawned = 0;

                animator.Play("Judgment");
                currentState = BattleState.Judgment;
            }
            else if (nextAttackIndex == 3)
            {
                // Pillar spawning stops until SpawnHolyRain turns it back on, and only once holy
                // rain is at level 2.
                isSpawningHolyRainHolyPillars = false;
                holyRainHolyPillarElapsedTime = 0;

                animator.Play("HolyRain");
                currentState = BattleState.HolyRain;
            }
            else if (nextAttackIndex == 4)
            {
                // only divine shield if at least "attackAmountBeforeDivineShield" of other attacks occurred
                if (statusEffectManager.IsAffectedByStatusEffect("ConnectedShield") || currentAttackAmount < attackAmountBeforeDivineShield)
                {
                    elapsedTime = timeBetweenAttacks; // set this so that the next update doesnt wait
                    return;
                }

                // With the default of 3, this 0 becomes 1 below, so two more attacks must follow
                // before the next shield.
                currentAttackAmount = 0;
                animator.Play("DivineShield");
                currentState = BattleState.DivineShield;
            }

            currentAttackAmount++;
        }
    }

    /// <summary>
    /// Weighted roulette over the learned skills in minIndex..maxIndex. For example, learned
    /// {0,2,3} with weights 1, 2 and 1 gives a sum of 4. A roll of 2.5 passes 1 at index 0 and 3 at
    /// index 2, so 2 is returned. Unlearned indices add no weight and so are never returned.
    /// </summary>
    protected int DecideChosenIndex(int minIndex, int maxIndex)
    {
        float sum = 0;

        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                sum += attackWeights[i];
            }
        }

        // The float overload can return sum itself; that roll passes every index and falls through
        // to the 0 below.
        float rndValue = Random.Range(0, sum);

        float foundSum = 0;
        for (int i = minIndex; i < maxIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                foundSum += attackWeights[i];
            }

            if (rndValue < foundSum)
            {
                return i;
            }
        }

        // The fallback is buff burst, even when minIndex is above 0.
        return 0;
    }
    public override void DoDamageToEnemy(int damage, float knockbackStrength, Vector2 _damageOriginPosition, bool isCritical, GameObject weaponHitEffect, bool shouldHitEffectRotate, int skillID = -1, bool shouldNotRemoveDamageDebuffs = false, bool shouldNotDisplayDamageNumber = false)
    {
        // While the connected shield is active, hits still go through the base handling but with
        // zero damage.
        if (statusEffectManager.IsAffectedByStatusEffect("ConnectedShield"))
        {
            damage = 0;
        }

        base.DoDamageToEnemy(damage, knockbackStrength, _damageOriginPosition, isCritical, weaponHitEffect, shouldHitEffectRotate, skillID, shouldNotRemoveDamageDebuffs, shouldNotDisplayDamageNumber);
    }

    protected override void CheckExpCollectedThresholds()
    {
        base.CheckExpCollectedThresholds();
    }

    /// <summary>
    /// Candidates are unknown skills and skills below level 5. One is picked uniformly, then it is
    /// either learned at level 1 or raised a level. Upgrades only change values when a skill
    /// reaches level 2 or 3; levels 4 and 5 only raise the stored level.
    /// </summary>
    protected override void ProcessAdventurerLevelUp()
    {
        List<int> gainableSkillsIndex = new List<int>();

        // get the skills index that doesnt reached the skill max level or is not known yet
        for (int i = minAdventurerSkillIndex; i < maxAdventurerSkillIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                if (skillsLearned[i] < 5)
                {
                    gainableSkillsIndex.Add(i);
                }
            }
            else
            {
                gainableSkillsIndex.Add(i);
            }
        }

        if (gainableSkillsIndex.Count == 0)
        {
            Debug.Log("Max level reached");
            return;
        }

        levelUpEffect.SetActive(true);
        levelUpEffect.GetComponent<Animator>().Play("LevelUp", 0, 0);

        chosenSkillForLevelUp = Random.Range(0, gainableSkillsIndex.Count);
        Debug.Log("Level up! Chosen skill: " + gainableSkillsIndex[chosenSkillForLevelUp]);

        // if skills already learned. learned but not at max level
        if (skillsLearned.ContainsKey(gainableSkillsIndex[chosenSkillForLevelUp]))
        {
            skillsLearned[gainableSkillsIndex[chosenSkillForLevelUp]]++;

            // apply skill upgrades
            switch (gainableSkillsIndex[chosenSkillForLevelUp])
            {
                case 0:
                    Debug.Log("Increase Buff Burst skill level");
                    if (skillsLearned[0] == 2)
                    {
                        buffBurstSizeMultiplier += 0.2f;
                        // The multiplications compound. Level 2 gives the indicator 1.2 times its
                        // start size and level 3 gives 1.2 × 1.5 = 1.8 times. Spawned bursts use
                        // the current multiplier, 1.5.
                        buffBurstCircleIndicator.localScale *= buffBurstSizeMultiplier;
                    }
                    else if (skillsLearned[0] == 3)
                    {
                        buffBurstSizeMultiplier += 0.3f;
                        buffBurstCircleIndicator.localScale *= buffBurstSizeMultiplier;
                    }
                    break;
                case 1:
                    Debug.Log("Increase Healing Wave skill level");
                    if (skillsLearned[1] == 2)
                    {
                        healingWaveAmount += 2;

                    }
                    else if (skillsLearned[1] == 3)
                    {
                        // Rounds down, for example 15 becomes 22.
                        healingAmount = Mathf.FloorToInt(healingAmount * 1.5f);
                    }
                    break;
                case 2:
                    Debug.Log("Increase judgment skill level");
                    if (skillsLearned[2] == 2)
                    {
                        judmentLaserAmount += 3;
                    }
                    else if (skillsLearned[2] == 3)
                    {
                        judmentLaserDuration += 2;
                        judmentSpawnRadius += 1.5f;
                        judmentLaserSizeMultiplier += .5f;
                    }
                    break;
                case 3:
                    Debug.Log("Increase Holy Rain skill level");
                    if (skillsLearned[3] == 2)
                    {
                        shouldSpawnHolyPillarsDuringHolyRain = true;
                    }
                    else if (skillsLearned[3] == 3)
                    {
                        holyPillarsSizeMultiplier += .2f;
                        // Shortens the interval by 30 percent, for example 0.5 becomes 0.35
                        // seconds.
                        timeBetweenHolyPillars -= timeBetweenHolyPillars * .3f;
                    }
                    break;
                case 4:
                    Debug.Log("Increase Divine Shield skill level");
                    if (skillsLearned[4] == 2)
                    {
                        divineShieldEnemyAmount += 2;
                    }
                    else if (skillsLearned[4] == 3)
                    {
                        divineShieldEnemyAmount += 3;
                    }
                    // Copies the new count to this instance's shield buff so the next
                    // ActivateDivineShield uses it.
                    divineShieldBuff.connectionAmount = divineShieldEnemyAmount;
                    break;
            }
        }
        else // skill not learned yet. learn it
        {
            Debug.Log("Learned skill " + gainableSkillsIndex[chosenSkillForLevelUp]);
            skillsLearned.Add(gainableSkillsIndex[chosenSkillForLevelUp], 1);
        }
    }

    /// <summary>
    /// Only judgment and holy rain are spawned here; in other states the call does nothing.
    /// </summary>
    public void PerformAttack()
    {
        switch (currentState)
        {
            case BattleState.Judgment:
                SpawnJudgmentLaser();
                break;
            case BattleState.HolyRain:
                SpawnHolyRain();
                break;
        }
    }

    /// <summary>
    /// Picks a random point within judmentSpawnRadius of the player and forces its x to the side
    /// opposite the laser's travel, so the laser starts on one side and moves toward the other. The
    /// first call comes from PerformAttack and the rest from the Update timer. The flag clears only
    /// once the count exceeds judmentLaserAmount, so an amount of 3 gives 4 lasers.
    /// </summary>
    public void SpawnJudgmentLaser()
    {
        if (!isJudmentActive)
        {
            isJudmentActive = true;
        }

        var origin = (Vector3)UnityEngine.Random.insideUnitCircle * judmentSpawnRadius;
        var direction = Vector3.zero;

        if (judgmentLaserShouldGoRight)
        {
            origin = new Vector3(-Mathf.Abs(origin.x), origin.y);
            direction = new Vector3(1, 0, 0);
        }
        else
        {
            origin = new Vector3(Mathf.Abs(origin.x), origin.y);
            direction = new Vector3(-1, 0, 0);
        }

        var judgmentLaser = Instantiate(judgmentLaserPrefab, StageManager.instance.player.transform.position + origin, Quaternion.identity).GetComponent<EnemyProjectile>();
        // The laser's lifetime, raised by 2 at judgment level 3.
        judgmentLaser.timeToDisappear = judmentLaserDuration;

        judgmentLaser.DefineProjectileDirection(direction);
        judgmentLaser.transform.localScale *= judmentLaserSizeMultiplier;

        judgmentLaserShouldGoRight = !judgmentLaserShouldGoRight;
        currentJudmentLasersSpawned++;

        if (currentJudmentLasersSpawned > judmentLaserAmount)
        {
            currentJudmentLasersSpawned = 0;
            isJudmentActive = false;
        }
    }

    /// <summary>
    /// Sends one holy rain projectile from the cleric to where the player is now. It also restarts
    /// the rain window that drives pillar spawning in Update.
    /// </summary>
    public void SpawnHolyRain()
    {
        isHolyRainActive = true;
        holyRainElapsedTime = 0;
        if (shouldSpawnHolyPillarsDuringHolyRain && !isSpawningHolyRainHolyPillars)
        {
            isSpawningHolyRainHolyPillars = true;
        }
        // Instantiate holy rain
        var holyRainProjectile = Instantiate(holyRainPrefab, transform.position, Quaternion.identity).GetComponent<FixedPositionProjectile>();

        // Select a destination on the map where the projectile is going
        holyRainProjectile.DefineProjectileDestination(StageManager.instance.player.transform.position);
    }
    private void SpawnHolyRainHolyPillar()
    {

        // A random point within holyRainPillarsSpawnRadius of the player, so pillars land around
        // them rather than on them exactly.
        var origin = (Vector3)UnityEngine.Random.insideUnitCircle * holyRainPillarsSpawnRadius;

        var holyPillar = Instantiate(holyPillarPrefab, StageManager.instance.player.transform.position + origin, Quaternion.identity);
        holyPillar.transform.localScale *= holyPillarsSizeMultiplier;
    }
    /// <summary>
    /// Spawns a wave at the cleric and gives its healing collider the current healingAmount. Later
    /// waves come from the Update timer, and the flag clears once the count exceeds
    /// healingWaveAmount, so an amount of 2 gives 3 waves.
    /// </summary>
    public void SpawnHealingWave()
    {

        if (!isHealingWaveActive)
        {
            isHealingWaveActive = true;
        }

        Instantiate(healingWavePrefab, transform.position, Quaternion.identity).GetComponentInChildren<EnemyHealingCollider>().healingAmount = healingAmount;

        currentHealingWavesSpawned++;

        if (currentHealingWavesSpawned > healingWaveAmount)
        {
            currentHealingWavesSpawned = 0;
            isHealingWaveActive = false;
        }
    }

    /// <summary>
    /// Hides the charge indicator and spawns the burst at the cleric, scaled by the current level
    /// multiplier.
    /// </summary>
    public void SpawnBuffBurst()
    {

        buffBurstCircleIndicator.gameObject.SetActive(false);

        var buffBurst = Instantiate(buffBurstPrefab, transform.position, Quaternion.identity);
        buffBurst.transform.localScale *= buffBurstSizeMultiplier;
    }

    public void ActivateDivineShield()
    {
        // Uses this instance's copy of the buff, so connection counts are not shared between
        // clerics.
        ApplyStatusEffect(divineShieldBuff);
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    /// <summary>
    /// Boss-only teardown comes first. Switching to Death stops the state actions, movement and
    /// health bar updates, so the cleared healthBar is not read again.
    /// </summary>
    public override void ProcessDeath()
    {
        if (!isNormalEnemy)
        {
            healthBar.Vanish();
            healthBar = null;
            StageManager.instance.NotifyAreaBossEnemyDeath();
        }

        buffBurstCircleIndicator.gameObject.SetActive(false);

        statusEffectManager.ReactToEnemyDeath();

        soundEffectsManager.StopLoopSound();

        currentState = BattleState.Death;
        animator.Play("Death");
    }

    /// <summary>
    /// Records the boss defeat for the chosen class on any difficulty but Easy, triggers the
    /// end-of-stage effects and chest, then destroys the object in every case.
    /// </summary>
    void DeathAnimationFinished()
    {
        if (!isNormalEnemy)
        {
            // If not normal enemy, save boss defeat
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

    public void FinishMeleeAttack()
    {
        // Zeroing the timer makes Walk wait a full timeBetweenAttacks before choosing again.
        elapsedTime = 0;

        meleeAttackManager.FinishedAttacking();

        // A death that happens during an attack keeps the Death state.
        if (currentState != BattleState.Death)
        {
            animator.Play("Walk");
            currentState = BattleState.Walk;
        }
    }

    void CheckTutorial()
    {
        // The tutorial is marked as seen only when a prefab is there to show it.
        if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.Adventurers))
        {
            if (adventurersTutorialPrefab != null)
            {
                GameplayUIManager.instance.ShowTutorial(adventurersTutorialPrefab);
                SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Adventurers, true);
            }
        }
    }
}
