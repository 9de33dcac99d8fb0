/*
 * Runs a stationary boss that stays static until activated, then plays a spawn animation and
 * alternates between choosing attacks and idling. It chooses among rock hands at the player,
 * falling projectiles and a rotating laser, with a periodic electric maelstrom taking priority.
 * Damage arrives through IncreaseDamageTaken from the CroakingPeakPedestal objects, and only one
 * target is active at a time: one pedestal, or the peak itself when currentPedestalActivated is
 * -1. Enough accumulated damage, or enough time at the end of an attack, switches the active
 * target at random. Below half health a mud ring appears on the peak and every pedestal, and
 * attacks come faster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FMODUnity;
using UnityEngine.Localization;

public class CroakingPeak : Enemy
{
    /// <summary>
    /// Static is held from Awake until ActivateEnemy; the attack states last until
    /// AttackAnimationFinish sets Idle.
    /// </summary>
    private enum BattleState {
        Static,
        Spawn,
        RockHandAttack,
        ElectricMaelstrom,
        ProjectileAttack,
        LaserAttack,
        Idle,
        Death
    }

    public GameObject bossHealthBarPrefab;
    public GameObject smallExplosionPrefab;
    public GameObject projectilePrefab;
    public GameObject rockHandPrefab;
    public GameObject mudRing;
    public GameObject shockwavePrefab;
    public GameObject lightningBoltPrefab;
    public LocalizedString localizedBossName;
    public AlchemistAssist alchemistAssist;
    public List <CroakingPeakPedestal> pedestals = new List<CroakingPeakPedestal>();
    public Collider2D touchCollider;
	public GameObject unavoidableAttackTutorialPrefab;
    public Collider2D myCollider;
    public GameObject eyeObject;
    public Transform laserHolder;
    public SoundEffectsManager soundEffectsManager;
    public float timeUntilElectricMaelstrom;
    public float timeToFinishSpawnAnimation;
    public float timeBetweenAttacks;
    public float laserAttackDuration;
    public float laserRotatingSpeed;
    public List <float> attackWeights = new List<float>();
    /// <summary>
    /// Derived in Awake from projectileAmount, so later changes to projectileAmount don't change
    /// it.
    /// </summary>
    private float projectileAttackDuration;
    public int projectileAmount;
    public float projectileSummonRadius;
    public float timeToChangePedestal;
    public int damageToChangePedestal;

    private float elapsedTime;
    private float pedestalChangeElapsedTime;
    private int currentDamageTaken;
    private float electricMaelstromElapsedTime;
    private Transform characterTransform;
    private AreaBossHealthBar healthBar;
    /// <summary>
    /// Index into pedestals, or -1 when the peak itself is the active target.
    /// </summary>
    private int currentPedestalActivated;
    private bool isActivated;
    private bool isEnraged;
    private BossNames bossName = BossNames.CroakingPeak;
    private BattleState currentState;

    private void OnDisable() {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }

    void Awake () {
        InitializeEnemy();
        currentState = BattleState.Static;
        // Channel (1.32f) is added to the forumla (it's the spawn animation)
        projectileAttackDuration = 1.32f + projectileAmount * 0.64f;
        currentPedestalActivated = -1;
    }

    public override void ActivateEnemy() {
        // Colliders, the health bar and the player reference all start here, not in Awake, so
        // nothing of the fight runs while Static.
        touchCollider.enabled = true;
        alchemistAssist.Initialize();
        myCollider.enabled = true;
        characterTransform = StageManager.instance.player.transform;
        currentState = BattleState.Spawn;
        animator.Play("Spawn");
        healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
        healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
    }

    public string GetBossName() {
        return localizedBossName.GetLocalizedString();
    }

    void Start ()
    {
        
    }
	
	void Update () {
        
        // The health bar exists only after ActivateEnemy and is nulled at death, hence the state
        // guard; the maelstrom and pedestal timers also pause during Static, Spawn and Death.
        if (currentState != BattleState.Death && currentState != BattleState.Static && currentState != BattleState.Spawn) {
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
            electricMaelstromElapsedTime += Time.deltaTime;
            pedestalChangeElapsedTime += Time.deltaTime;
        }

        switch (currentState) {
            case BattleState.Spawn:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeToFinishSpawnAnimation) {
                    elapsedTime = 0f;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    // The tutorial check is deferred by a coroutine rather than run when the spawn
                    // ends.
                    StartCoroutine(ShowTutorial());
                    animator.Play("Idle");
                    currentState = BattleState.Idle;
                }
                break;
            case BattleState.LaserAttack:
                elapsedTime += Time.deltaTime;
                // Spins the laser around the z axis at laserRotatingSpeed degrees per second; e.g.
                // 90 over a 4 second duration gives one full turn from the zero angle set when the
                // attack began.
                laserHolder.eulerAngles += laserRotatingSpeed * Time.deltaTime * new Vector3(0, 0, 1);
                if (elapsedTime > laserAttackDuration) {
                    elapsedTime = 0f;
                    // Only the stop animation starts here; the state stays LaserAttack until
                    // AttackAnimationFinish.
                    animator.Play("LaserAttackStop");
                }
                break;
            case BattleState.ProjectileAttack:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > projectileAttackDuration) {
                    elapsedTime = 0f;
                    animator.Play("ProjectileAttackStop");
                }
                break;
            case BattleState.Idle:
                DecideNextAttack();
                break;
            case BattleState.Death:
                break;
            default:
                break;
        }
        ProcessHurt();
    }

    void FixedUpdate() {

    }

    private void DecideNextAttack() {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks) {
            elapsedTime = 0;

            // The maelstrom overrides the weighted choice whenever its timer has run out, and the
            // return skips the roll.
            if (electricMaelstromElapsedTime > timeUntilElectricMaelstrom) {
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Croaking_Peak/Pre_Attack_Roar");
                PrepareForMaelstrom();
                animator.Play("ElectricMaelstrom");
                currentState = BattleState.ElectricMaelstrom;
                return;
            }

            float weightsSum = 0;
            int chosenAttack = 0;

            for(int i = 0; i < attackWeights.Count; i++) {
                weightsSum += attackWeights[i];
            }
            // Weights 1, 2, 1 sum to 4; a roll of 2.5 passes the running sums 1 and then 3, so
            // index 1 (projectiles) is chosen. With all weights zero, or a roll equal to the sum,
            // chosenAttack stays 0 and the rock hand is used.
            float randomValue = UnityEngine.Random.Range(0, weightsSum);
            float currentWeightSum = 0;

            for(int i = 0; i < attackWeights.Count; i++) {
                currentWeightSum += attackWeights[i];
                if (randomValue < currentWeightSum) {
                    chosenAttack = i;
                    break;
                }
            }

            if (chosenAttack == 0) {
                // RockHand Attack
                soundEffectsManager.StopLoopSound();
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Croaking_Peak/Pre_Attack_Roar");
                animator.Play("RockHandAttack");
                currentState = BattleState.RockHandAttack;
            }
            else if (chosenAttack == 1) {
                // Projectile Attack
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Croaking_Peak/Pre_Attack_Roar");
                soundEffectsManager.StopLoopSound();
                animator.Play("ProjectileAttackStart");
                currentState = BattleState.ProjectileAttack;
            }
            else if (chosenAttack == 2) {
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Croaking_Peak/Pre_Attack_Roar");
                soundEffectsManager.StopLoopSound();
                // Laser Attack
                laserHolder.eulerAngles = Vector3.zero;
                animator.Play("LaserAttackStart");
                currentState = BattleState.LaserAttack;
            }
        }
    }

    private void DeactivateColliders() {
        myCollider.enabled = false;
    }

    private void ActivateColliders() {
        myCollider.enabled = true;
    }

    private void FireProjectile() {
        GameObject newProjectile = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
        // Lands at a random point within projectileSummonRadius of the player's position at this
        // moment.
        Vector2 attackPosition = new Vector2(characterTransform.position.x, characterTransform.position.y) + UnityEngine.Random.insideUnitCircle * projectileSummonRadius;
        
        // Pooled by prefab name: a new instance is made and registered only when the pool returns
        // none, otherwise the pooled one is moved.
        if (newProjectile == null) {
            newProjectile = Instantiate(projectilePrefab, attackPosition, Quaternion.identity) as GameObject;
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, newProjectile);
        }
        else {
            newProjectile.transform.position = attackPosition;
        }
        // Restarting the Fall state at time 0 makes a reused projectile replay its fall from the
        // start.
        newProjectile.GetComponent<Animator>().Play("Fall", 0, 0f);
        newProjectile.SetActive(true);
    }

    private void SpawnRockHand() {
        GameObject newRockHand = EnemyProjectilePooler.instance.GetProjectileFromPool(rockHandPrefab.name);
        if (newRockHand == null) {
            newRockHand = Instantiate(rockHandPrefab, characterTransform.position, Quaternion.identity) as GameObject;
            EnemyProjectilePooler.instance.AddProjectileToPool(rockHandPrefab.name, newRockHand);
        }
        else {
            newRockHand.transform.position = characterTransform.position;
        }

        // A new hand at scale 1 becomes 1.5; a pooled hand already at 1.5 is left as is, so reuse
        // does not keep enlarging it.
        if (newRockHand.transform.localScale.x != 1.5f) {
            newRockHand.transform.localScale *= 1.5f;
        }
        
        newRockHand.GetComponent<FixedPositionProjectile>().DefineProjectileDestination(characterTransform.position);
        newRockHand.SetActive(true);
    }

    private void SpawnShockwave() {
        Instantiate(shockwavePrefab, this.transform.position, Quaternion.identity);
    }

    private void SpawnThunderbolt() {
        GameObject newBolt = EnemyProjectilePooler.instance.GetProjectileFromPool(lightningBoltPrefab.name);
        // Bolts scatter over twice the projectile radius around the player.
        Vector2 attackPosition = new Vector2(characterTransform.position.x, characterTransform.position.y) + UnityEngine.Random.insideUnitCircle * projectileSummonRadius * 2f;
        if (newBolt == null) {
            newBolt = Instantiate(lightningBoltPrefab, attackPosition, Quaternion.identity) as GameObject;
            EnemyProjectilePooler.instance.AddProjectileToPool(lightningBoltPrefab.name, newBolt);
        }
        else {
            newBolt.transform.position = attackPosition;
        }
        newBolt.SetActive(true);
    }

    private void SpawnShockwaveHands() {}

    private void AttackAnimationFinish() {
        // Undoes the collider disabling done by PrepareForMaelstrom.
        if (currentState == BattleState.ElectricMaelstrom) {
            myCollider.enabled = true;
        }

        animator.Play("Idle");
        currentState = BattleState.Idle;
        // Enrage for this boss is checked only when an attack ends, not every frame.
        CheckHealthForEnraged();
        // Checks if the peak can activate a pedestal yet
        if (pedestalChangeElapsedTime > timeToChangePedestal) {
            pedestalChangeElapsedTime = 0;
            if (currentPedestalActivated == -1) {
                ToggleActivation(false);
            }
            else {
                pedestals[currentPedestalActivated].TogglePedestal(false);
            }
            ChooseNextPedestal();
        }
    }

    private void ShowBossName() {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    public override void ProcessDeath() {
        healthBar.Vanish();
        healthBar = null;

        soundEffectsManager.StopLoopSound();
        currentState = BattleState.Death;
        // Null entries are skipped; CroakingPeakPedestal overrides ProcessStageEndDeath to return
        // at once.
        for (int i = 0; i < pedestals.Count; i++) {
            if (pedestals[i] != null) {
                pedestals[i].ProcessStageEndDeath();
            }
        }
        StageManager.instance.NotifyAreaBossEnemyDeath();
        statusEffectManager.ReactToEnemyDeath();
        animator.Play("Death");
    }

    void DeathAnimationFinished() {
        // A stored Laboratory level of -1 is replaced with 0 and extra content is flagged as
        // unlocked; any other stored level is left alone.
        if(SaveStateManager.instance.LoadBuildingLevel(BuildingNames.Laboratory) == -1) {
            SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Laboratory, 0);
            GameplayManager.instance.hasUnlockedExtraContent = true;
        }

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

    private void CheckHealthForEnraged() {
        if (isEnraged) {
            return;
        }

        // Runs once: e.g. an interval of 2.6 s becomes 2 s, and the mud ring is shown on the peak
        // and on each pedestal.
        if ((float)healthManager.currentHealth / (float)healthManager.maxHealth < 0.5f) {
            isEnraged = true;
            timeBetweenAttacks /= 1.3f;
            mudRing.gameObject.SetActive(true);
            for (int i = 0; i < pedestals.Count; i++) {
                pedestals[i].ActivateMudRing();
            }
        }
    }

    /// <summary>
    /// All damage arrives here from pedestals. After death further damage and the pedestal swap
    /// are ignored.
    /// </summary>
    public void IncreaseDamageTaken(int amount) {
        if (currentState == BattleState.Death) {
            return;
        }
        // The counter is kept separately from health and only counts toward the target switch.
        currentDamageTaken += amount;
        healthManager.ReduceHealth(amount);
        if (enemyStatus.isDead) {
            ProcessDeath();
            return;
        }
        // The threshold must be exceeded, not met: with 100, hits of 60 and 50 reach 110 and cause
        // a switch, while exactly 100 does not.
        if (currentDamageTaken > damageToChangePedestal) {
            currentDamageTaken = 0;
            if (currentPedestalActivated == -1) {
                ToggleActivation(false);
            }
            else {
                pedestals[currentPedestalActivated].TogglePedestal(false);
            }
            ChooseNextPedestal();
        }
    }

    private void ChooseNextPedestal() {
        // Candidates are every pedestal except the current one, plus -1 (the peak) unless the peak
        // is current; e.g. three pedestals with index 1 active give 0, 2, -1, so the same target
        // is never picked twice in a row.
        List <int> availablePedestals = new List<int>();
        for (int i = 0; i < pedestals.Count; i++) {
            if (i != currentPedestalActivated) {
                availablePedestals.Add(i);
            }
        }
        if (currentPedestalActivated != -1) {
            availablePedestals.Add(-1);
        }
        int index = UnityEngine.Random.Range(0, availablePedestals.Count);
        currentPedestalActivated = availablePedestals[index];
        if (currentPedestalActivated == -1) {
            ToggleActivation(true);
        }
        else {
            pedestals[currentPedestalActivated].TogglePedestal(true);
        }
    }

    /// <summary>
    /// The peak as the active target: its collider and eye follow the on or off state.
    /// </summary>
    private void ToggleActivation(bool _isActive) {
        isActivated = _isActive;
        if (isActivated) {
            animator.Play("TurnOn");
            myCollider.enabled = true;
            ActivateEye();
        }
        else {
            animator.Play("TurnOff");
            myCollider.enabled = false;
            DeactivateEye();
        }
    }

    private void PrepareForMaelstrom() {
        electricMaelstromElapsedTime = 0;
        // If a pedestal was active, control moves back to the peak before all pedestals are
        // switched off.
        if (currentPedestalActivated != -1) {
            ToggleActivation(true);
            currentPedestalActivated = -1;
        }
        for (int i = 0; i < pedestals.Count; i++) {
            pedestals[i].TogglePedestal(false);
        }
        alchemistAssist.PrepareForMaelstrom();
        // Set after ToggleActivation, so the peak cannot be hit during the maelstrom even though
        // it was just turned on; AttackAnimationFinish re-enables it.
        myCollider.enabled = false;
    }

    public void ActivateEye() {
        eyeObject.SetActive(true);
    }

    public void DeactivateEye() {
        eyeObject.SetActive(false);
    }

    IEnumerator ShowTutorial() {
        // Realtime wait, so a paused or slowed timescale does not delay it.
        yield return new WaitForSecondsRealtime(2.0f);
        CheckTutorial();
    }

    private void CheckTutorial() {
        // Shown once per save: a null prefab skips it, and the seen flag is set right after
        // showing.
        if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.UnavoidableAttack) && unavoidableAttackTutorialPrefab != null) {
            GameplayUIManager.instance.ShowTutorial(unavoidableAttackTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.UnavoidableAttack, true);
        }
    }
}
