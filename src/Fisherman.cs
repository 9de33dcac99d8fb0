/*
 * Runs the fisherman: Update drives the timed invulnerability windows and the underwater phase of
 * the dive, and FixedUpdate picks between normal movement and a dash movement that the boat dash
 * and the dive share. InitiateBoatDash and InitiateSubaquaticTrailblazer both fill dashDirection,
 * dashDuration and boatDashSpeed. ApplyDashMovement then pushes the body until the duration ends
 * and hands off to FinishBoatDash or FinishDiveDash. Each catch passes through
 * IncreaseFishCaughtAmount, which updates counters, stage stats, materials and the UI, then
 * recomputes the Hoarder's Pride buff. Learnable skills are kept as learned flags, levels and buff
 * values that other code reads through getters.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public class Fisherman : Character
{
    [SerializeField] public Collider2D characterCollider;
    [SerializeField] public SkillDamageCollider boatVoyageDashCollider;
    [SerializeField] public SkillDamageCollider subaquaticTrailblazerCollider;
    [SerializeField] public Transform fishingLineConectingPoint;
    [SerializeField] public Transform netLineConectingPoint;

    [SerializeField] public GameObject waterPillarPrefab;
    [SerializeField] public GameObject subaquaticTrailblazerFishPrefab;
    [SerializeField] public GameObject waterBurstPrefab;
    [SerializeField] public GameObject waterRipplePrefab;

    [SerializeField] public FishermanDashCollider dashCollider;



    //Boat Voyage
    protected float jumpInvulnerabilityDelay = .5f; // Max jump delay time to die
    /// <summary>
    /// While true, FixedUpdate only applies dash movement and OnDash ignores input.
    /// </summary>
    protected bool isPerformingBoatDash;
    protected bool isOnBoat;

    /// <summary>
    /// Set by FinishBoatDash and cleared by ProcessBoatDashInvulnerability; while set,
    /// DoDamageToCharacter drops all damage.
    /// </summary>
    protected bool isInvulnerableAfterBoatDash;
    protected float jumpInvulnerabilityTimer;

    /// <summary>
    /// dashElapsedTime and dashDuration serve both the boat dash and the dive's opening dash, and
    /// each start and finish resets the elapsed time to 0.
    /// </summary>
    protected float dashElapsedTime;
    protected float dashDuration;
    /// <summary>
    /// True from RemoveBoat until LeavingBoatFinished runs or OnDash clears it to let a dash cut
    /// the boat-stop animation short.
    /// </summary>
    protected bool isLeavingBoat;

    /// <summary>
    /// Stored by InitiateBoatDash; RemoveBoat needs it to have been set first.
    /// </summary>
    protected BoatVoyage currentBoatVoyage;

    /// <summary>
    /// Also holds the dive's dash speed, because both dashes move through ApplyDashMovement.
    /// </summary>
    protected float boatDashSpeed;
    protected int dashDamage;
    protected Vector3 dashDirection;

    //Subaquactic TrailBlazer
    [SerializeField] public SkillDurationIndicator diveIndicator;
    /// <summary>
    /// Copied onto the colliders of water bursts and pillars and into the spawned outcome fish as
    /// their skill ID.
    /// </summary>
    public int subaquaticTraiblazerID;
    /// <summary>
    /// True for the whole dive, from InitiateSubaquaticTrailblazer to
    /// SubaquaticTrailblazerFinished, and DoDamageToCharacter drops damage for all of it.
    /// </summary>
    protected bool isPerformingSubaquaticTrailblazer;

    protected float diveInvulnerabilityDelay = .5f; // Max dive delay time to die
    protected bool isInvulnerableAfterDive;
    protected float diveInvulnerabilityTimer;

    /// <summary>
    /// Counts only the underwater phase; ReturnFromDive runs once it exceeds diveDuration.
    /// </summary>
    private float diveElapsedTime;
    protected float diveDuration;
    /// <summary>
    /// Picks the DiveStop animation variant and is passed to the outcome fish.
    /// </summary>
    protected int diveOutcomeIndex;
    protected int diveDamage;
    /// <summary>
    /// Selects the underwater extras: levels 2–3 get a 5% heal roll per second, and level 4 and up
    /// get a 10% roll plus water pillars.
    /// </summary>
    protected int diveLevel;

    /// <summary>
    /// True between FinishDiveDash and ReturnFromDive; Update runs the dive timers only while it is
    /// set.
    /// </summary>
    protected bool isUnderwater;
    protected float waterPillarElapsedTime;
    /// <summary>
    /// The timer restarts at 0 rather than subtracting the interval, so at 60 fps a pillar spawns
    /// on about the 30th frame, roughly every 0.5 s.
    /// </summary>
    protected float timeBetweenWaterPillars = .49f;

    /// <summary>
    /// Accumulates time underwater; every 0.99 s it triggers one heal roll and restarts at 0.
    /// </summary>
    protected float diveHealingElapsedTime;
    /// <summary>
    /// Splits the dive into a dash phase (false) and an underwater phase where normal movement
    /// applies (true).
    /// </summary>
    protected bool alreadyDidDiveDash;


    private FishermanCharacterAttack fishermanCharacterAttack;

    private PatientFishing patientFishing;

    private FishAmountUI fishAmountUI;

    /// <summary>
    /// Capped at 999 after each catch; the UI and Hoarder's Pride both read it.
    /// </summary>
    private int totalFishCaught;

    //stage stats
    private int thrashCaught;
    private int regularFishCaught;
    private int bigFishCaught;
    private int giantFishCaught;

    //Fish Material
    private AreaFishInfo areaFishInfo;


    //Learnable skills
    private bool isHoardersPrideLearned;
    private int hoardersPrideLevel = 1;
    /// <summary>
    /// Damage buff of 0.025 for every full 25 fish caught, recomputed after each catch.
    /// </summary>
    [SerializeField] float currentHoardersPrideDamageBuff;

    private bool isBountifulFishingLearned;
    private int bountifulFishingLevel = 1;
    /// <summary>
    /// Counts catches toward the next Bountiful Fishing heal and restarts at 0 when a heal fires.
    /// </summary>
    private int currentBountifulFishCaught;

    private bool isLuckyCharmLearned;
    private int luckyCharmLevel = 1;
    /// <summary>
    /// Counts bad outcomes and is consumed by ShouldLuckyCharmActivate when it returns true.
    /// </summary>
    private int currentBadOutcomesCaught;

    private bool isFoodChainLearned;
    private int foodChainLevel = 1;
    /// <summary>
    /// Grows with each IncreaseFoodChainBuff call until ResetFoodChainBuff clears it along with the
    /// perfect buff.
    /// </summary>
    [SerializeField] float currentFoodChainBuff;
    private float currentFoodChainPerfectBuff;

    private bool isBlessingOfTheSeaLearned;
    private int blessingOfTheSeaLevel = 1;
    /// <summary>
    /// Starts at 0.05 and reaches 0.10 at level 2.
    /// </summary>
    private float blessingOfTheSeaGreatBonus = 0.05f;
    private float blessingOfTheSeaPerfectBonus;

    private bool isSharpLineLearned;
    private int sharpLineLevel = 1;

    private bool isPassionateFishingLearned;
    private int passionateFishingLevel = 1;
    /// <summary>
    /// Starts at 0.1; LearnPassionateFishing may add 0.1 more.
    /// </summary>
    private float currentPassionateFishingStrength = .1f;

    /// <summary>
    /// Scales the boat dash damage. While on the boat, a value above 0 also turns on the boat dash
    /// collider for ordinary dashes.
    /// </summary>
    private float boatVoyageBonusDamageMultiplier;



    /// <summary>
    /// A value of 0 means dashes spawn no water ripple.
    /// </summary>
    private int ripplingJumpDamage;





    /// <summary>
    /// Sets the class in Awake so it is in place as soon as the object is created.
    /// </summary>
    private void Awake()
    {
        characterClass = CharacterClass.Fisherman;
    }

    void Start()
    {

    }

    /// <summary>
    /// Spawns the fish counter UI first and shows the current total. It reads characterAttack and
    /// skillManager only after the base initializer has run. The area fish asset is loaded by
    /// appending the chosen area to the path. Resources.Load returns null when no asset matches,
    /// and regular, big and giant catches read this asset.
    /// </summary>
    public override void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        fishAmountUI = GameplayUIManager.instance.SpawnSpecialUI("SpecialUI/FishAmount").GetComponent<FishAmountUI>();
        fishAmountUI.UpdateAmountText(totalFishCaught);

        base.InitializeCharacter(_mainCamera, postProcessVolume);

        fishermanCharacterAttack = characterAttack as FishermanCharacterAttack;
        fishermanCharacterAttack.InitializeFishingRod();

        patientFishing = skillManager.GetSpecialSkill() as PatientFishing;

        areaFishInfo = Resources.Load<AreaFishInfo>("SpecialMaterials/Fisherman/AreaFish_" + GameplayManager.instance.GetChosenArea());
    }

    void Update()
    {
        // Nothing runs until InitializeCharacter has finished.
        if (!isInitialized)
            return;

        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();
        ProcessAfterLevelUpInvulnerability();
        hurtManager.ProcessInvulnerability();

        // Both post-skill windows tick before the dive logic, so a window that expires this frame
        // is already cleared.
        ProcessBoatDashInvulnerability();
        ProcessDiveInvulnerability();

        if (isUnderwater)
        {
            diveElapsedTime += Time.deltaTime;
            // Fill ratio of the dive indicator: for example, 1 s into a 4 s dive gives 0.25.
            diveIndicator.UpdateIndicator(diveElapsedTime / diveDuration);

            // Levels 2 and 3 roll a 5% chance to heal 1 about once per second.
            if (diveLevel >= 2 && diveLevel < 4)
            {
                diveHealingElapsedTime += Time.deltaTime;
                // Restarting at 0 rather than subtracting means each roll comes at least 0.99 s
                // after the previous one.
                if (diveHealingElapsedTime > 0.99f)
                {
                    diveHealingElapsedTime = 0f;
                    if (UnityEngine.Random.Range(0f, 1f) < 0.05f)
                        HealCharacter(1);
                }
            }
            else if (diveLevel >= 4)
            {
                // Level 4 and above spawn water pillars and roll a 10% heal chance on the same
                // one-second timer.
                diveHealingElapsedTime += Time.deltaTime;

                waterPillarElapsedTime += Time.deltaTime;
                if (waterPillarElapsedTime > timeBetweenWaterPillars)
                {
                    waterPillarElapsedTime = 0;
                    SpawnWaterPillar();
                }

                if (diveHealingElapsedTime > 0.99f)
                {
                    diveHealingElapsedTime = 0f;
                    if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
                        HealCharacter(1);
                }
            }

            // ReturnFromDive clears isUnderwater, so this end-of-dive step runs only once per
            // dive.
            if (diveElapsedTime > diveDuration)
            {
                ReturnFromDive();
            }
        }
    }










    /// <summary>
    /// Counts up after a boat dash and clears the window and the shared invulnerability flag once
    /// the timer exceeds jumpInvulnerabilityDelay.
    /// </summary>
    private void ProcessBoatDashInvulnerability()
    {
        if (isInvulnerableAfterBoatDash)
        {
            jumpInvulnerabilityTimer += Time.deltaTime;

            if (jumpInvulnerabilityTimer > jumpInvulnerabilityDelay)
            {
                jumpInvulnerabilityTimer = 0;
                isInvulnerableAfterBoatDash = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }

    /// <summary>
    /// Ends the post-dive window once diveInvulnerabilityTimer exceeds diveInvulnerabilityDelay and
    /// clears characterStatus.isInvulnerable.
    /// </summary>
    private void ProcessDiveInvulnerability()
    {
        if (isInvulnerableAfterDive)
        {
            diveInvulnerabilityTimer += Time.deltaTime;

            if (diveInvulnerabilityTimer > diveInvulnerabilityDelay)
            {
                jumpInvulnerabilityTimer = 0;
                isInvulnerableAfterDive = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }




    /// <summary>
    /// A boat dash overrides movement completely. A dive uses dash movement until FinishDiveDash
    /// sets alreadyDidDiveDash, then normal movement while underwater.
    /// </summary>
    void FixedUpdate()
    {
        if (!isInitialized)
            return;

        if (isPerformingBoatDash)
        {
            ApplyDashMovement();
            return;
        }
        else if (isPerformingSubaquaticTrailblazer)
        {
            if (alreadyDidDiveDash)
            {
                characterMovement.Move();
                return;
            }
            ApplyDashMovement();
            return;
        }

        characterMovement.Move();
    }

    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime gives the fixed step. The velocity is the
    /// speed times the unit direction: speed 10 along (0.6, 0.8) gives (6, 8). Once the duration
    /// runs out, the finish method for the active dash runs; the dive's finish runs only once
    /// because it sets alreadyDidDiveDash.
    /// </summary>
    protected void ApplyDashMovement()
    {
        dashElapsedTime += Time.deltaTime;
        if (dashElapsedTime < dashDuration)
        {
            rigidBody.velocity = new Vector2(boatDashSpeed * dashDirection.x, boatDashSpeed * dashDirection.y);
        }
        else
        {
            if (isPerformingBoatDash)
                FinishBoatDash();
            else if (isPerformingSubaquaticTrailblazer)
            {
                if (!alreadyDidDiveDash)
                    FinishDiveDash();
            }
               
        }
    }

    /// <summary>
    /// Drops damage during the whole dive and during both post-skill windows. During the boat dash
    /// itself, this method checks none of these flags; the dash sets only
    /// characterStatus.isInvulnerable.
    /// </summary>
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3)
    {
        if (isInvulnerableAfterBoatDash || isPerformingSubaquaticTrailblazer || isInvulnerableAfterDive)
            return;

        base.DoDamageToCharacter(amount, damageOriginPosition, knockbackStrength);
    }



    /// <summary>
    /// After the base handling, it fires the special skill only on the performed phase of the
    /// input.
    /// </summary>
    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        base.OnSpecialSkill(context);

        if (context.performed)
        {
            skillManager.UseSpecialSkill(false);
        }
    }

    public override void OnDash(InputAction.CallbackContext context)
    {
        // The dash requires a performed input, no dash cooldown, no dash already running and no
        // boat dash in progress.
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing && !isPerformingBoatDash)
        {
            // Clearing the boat exit first lets a dash interrupt the boat-stop animation; any
            // other special animation still blocks the dash below.
            if (isLeavingBoat)
            {
                isLeavingBoat = false;
                characterStatus.isInSpecialAnimation = false;
            }
            // Releasing a charging skill comes before the special-animation check, so the release
            // still happens even when that check blocks the dash.
            if (currentSkillBeingCharged != null)
            {
                ReleasedSkillCharge();
            }
            if (characterStatus.isInSpecialAnimation)
            {
                return;
            }

            // FinishedBoatDash turns this collider back off.
            if (isOnBoat && boatVoyageBonusDamageMultiplier > 0)
            {
                boatVoyageDashCollider.gameObject.SetActive(true);
            }

            // Dashes spawn a ripple only when SetRipplingJumpDamage has given a positive damage.
            if (ripplingJumpDamage > 0)
            {
                SpawnWaterRipple();
            }

            characterMovement.PerformDash();
        }
    }


    /// <summary>
    /// Turns off the boat dash collider that OnDash or InitiateBoatDash turned on.
    /// </summary>
    public void FinishedBoatDash()
    {
        boatVoyageDashCollider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the attacking and skill flags after a rod swing so other actions are no longer
    /// blocked by them.
    /// </summary>
    void FinishFishingRodAttack()
    {
        characterStatus.isAttacking = false;
        characterStatus.isUsingSkill = false;
    }

    /// <summary>
    /// Sets up the health display and the basic attack, special attack and dodge indicators,
    /// filling each one's info from the current weapon or skill.
    /// </summary>
    protected override void InitializeActionsUI()
    {
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, mainActionsSprites.basicAttackDisabledSprite,
        mainActionsSprites.basicAttackEnabledSprite, false, 0, 0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, characterAttack.currentWeapon.GetWeaponNameLocalizedString(), characterAttack.currentWeapon.weaponLevel, true,
                    characterAttack.currentWeapon.GetWeaponDescriptionLocalizedString(), characterAttack.currentWeapon.weaponDamage, characterAttack.currentWeapon.weaponAttackSpeed,
                    characterAttack.currentWeapon.GetWeaponID(), 0);

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, mainActionsSprites.specialAttackDisabledSprite,
        mainActionsSprites.specialAttackEnabledSprite, false, 0, 0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, skillManager.GetSpecialSkill().skillNameLocalizedString,
        skillManager.GetSpecialSkill().GetCurrentLevel(), skillManager.GetSpecialSkill().hasMoreThanOneLevel, skillManager.GetSpecialSkill().GetSkillDescriptionLocalizedString(), skillManager.GetSpecialSkill().skillDamage,
                    skillManager.GetSpecialSkill().skillCooldown, skillManager.GetSpecialSkill().skillID, 0);



        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.disabledSkillSprite,
        skillManager.dodgeSkill.enabledSkillSprite, false, 0, 0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.skillNameLocalizedString,
        skillManager.dodgeSkill.GetCurrentLevel(), skillManager.dodgeSkill.hasMoreThanOneLevel, skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(), skillManager.dodgeSkill.skillDamage,
                    skillManager.dodgeSkill.skillCooldown, skillManager.dodgeSkill.skillID, 0);
    }


    /// <summary>
    /// Starts the dive. Any cast bobber is cancelled first, then the dive state is reset and the
    /// dash phase begins. The dive lasts until ReturnFromDive and SubaquaticTrailblazerFinished
    /// close it.
    /// </summary>
    public void InitiateSubaquaticTrailblazer(float duration, float _underwaterDuration, Vector2 direction, int skillDamage, float knockbackStrength, GameObject damageEffect, float dashSpeed, int _diveOutcomeIndex, int _diveLevel)
    {
        // The 10000-unit radius spans the whole play area in practice. The loop stops at the first
        // FishingBobber it finds and cancels fishing on both the rod attack and Patient Fishing.
        Collider2D[] grappableObjectsNearby = Physics2D.OverlapCircleAll(transform.position, 10000f, LayerMask.GetMask(new string[] { "PlayerObject" }));
        if (grappableObjectsNearby.Length != 0)
        {
            for (int i = 0; i < grappableObjectsNearby.Length; i++)
            {
                FishingBobber nearbyFishingBobber = grappableObjectsNearby[i].gameObject.GetComponent<FishingBobber>();
                if (nearbyFishingBobber != null)
                {
                    fishermanCharacterAttack.CancelFishing();
                    patientFishing.ToggleDisableStatus(false);
                    patientFishing.CancelFishing();
                    nearbyFishingBobber.CancelBobber();
                    break;
                }
            }
        }

        // Resets every per-dive counter, so a new dive never inherits timers from the last one.
        diveElapsedTime = 0;
        alreadyDidDiveDash = false;
        diveLevel = _diveLevel;
        dashElapsedTime = 0;
        diveDamage = skillDamage;
        jumpInvulnerabilityTimer = 0;
        diveOutcomeIndex = _diveOutcomeIndex;
        diveDuration = _underwaterDuration;

        // The angle round trip gives a unit vector: direction (3, 4) becomes about 53.13° and then
        // (0.6, 0.8). A zero direction gives Atan2(0,0) = 0, so the dash goes along +x.
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
        Vector3 trailblazerEndPosition = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad), 0);
        dashDirection = (trailblazerEndPosition - transform.position).normalized;
        dashDuration = duration;
        boatDashSpeed = dashSpeed;

        // Faces right for a positive x component and left otherwise, by flipping the sign of the
        // local x scale.
        if (dashDirection.x > 0)
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        else
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);

        // The character stays immobilized until FinishDiveDash. isUsingSkill is cleared so the
        // skill flag does not linger during the dive.
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        characterStatus.isUsingSkill = false;
        rigidBody.velocity = Vector2.zero;
        isPerformingSubaquaticTrailblazer = true;

        animator.Play("DiveStart", 0, 0);
    }

    /// <summary>
    /// Spawns a burst at the exit point and keeps the character immobilized until
    /// SubaquaticTrailblazerFinished. The diveOutcome float must be set before DiveStop plays so
    /// the animator picks the right variant.
    /// </summary>
    protected void ReturnFromDive()
    {
        SpawnWaterBurst();

        diveIndicator.gameObject.SetActive(false);
        isUnderwater = false;
        rigidBody.velocity = Vector2.zero;
        characterStatus.isImmobilized = true;
        animator.SetFloat("diveOutcome", diveOutcomeIndex);
        animator.Play("DiveStop", 0, 0);
    }

    /// <summary>
    /// Passes the dive's outcome, damage, crit chance, level and skill ID to the spawned fish.
    /// </summary>
    public void SpawnSubaquaticTrailblazerOutcome()
    {
        GameObject subaquaticTrailblazerFishInstance = Instantiate(subaquaticTrailblazerFishPrefab, transform.position, Quaternion.identity);
        subaquaticTrailblazerFishInstance.GetComponent<SubaquaticTrailblazerFish>().DefineParameters(diveOutcomeIndex, diveDamage, currentStats.critChance, diveLevel,
                                                                                                            subaquaticTraiblazerID);
    }

    /// <summary>
    /// Used at both ends of the underwater phase. It is a WaterPillar shrunk to 60% of its scale
    /// that deals the dive damage.
    /// </summary>
    protected void SpawnWaterBurst()
    {
        GameObject waterBurstInstance = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity);
        WaterPillar parameters = waterBurstInstance.GetComponent<WaterPillar>();
        parameters.DefineParameters(diveDamage, 0, currentStats.critChance);
        parameters.skillDamageCollider.skillID = subaquaticTraiblazerID;
        parameters.transform.localScale *= .6f;
    }

    /// <summary>
    /// Spawned on the pillar timer while underwater at dive level 4 and above.
    /// </summary>
    protected void SpawnWaterPillar()
    {
        GameObject pillarInstance = Instantiate(waterPillarPrefab, transform.position, Quaternion.identity);
        WaterPillar parameters = pillarInstance.GetComponent<WaterPillar>();
        parameters.DefineParameters(diveDamage, 0, currentStats.critChance);
        parameters.skillDamageCollider.skillID = subaquaticTraiblazerID;
    }

    /// <summary>
    /// Ends the dive and starts the post-dive damage immunity. The timer restarts at 0 so the full
    /// 0.5 s window applies.
    /// </summary>
    public void SubaquaticTrailblazerFinished()
    {
        diveInvulnerabilityTimer = 0;
        isPerformingSubaquaticTrailblazer = false;
        isInvulnerableAfterDive = true;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
    }

    /// <summary>
    /// Switches from the dash phase to the underwater phase. The pillar timer restarts so the first
    /// pillar comes a full interval later. Clearing isImmobilized lets characterMovement.Move drive
    /// the character underwater.
    /// </summary>
    protected void FinishDiveDash()
    {
        diveIndicator.gameObject.SetActive(true);
        alreadyDidDiveDash = true;
        SpawnWaterBurst();
        waterPillarElapsedTime = 0f;
        dashElapsedTime = 0;
        isUnderwater = true;
        rigidBody.velocity = Vector2.zero;
        characterStatus.isImmobilized = false;
    }






    //Boat voyage
    public void NotifyBobberHitTheWater()
    {
        // Forwards the landing to both the rod attack and Patient Fishing, so neither keeps
        // waiting on the bobber.
        fishermanCharacterAttack.NotifyBobberHitTheWater();
        patientFishing.NotifyBobberHitTheWater();
    }

    public Transform GetFishingLineConnectingPoint()
    {
        return fishingLineConectingPoint;
    }

    /// <summary>
    /// Boat damage is the base plus the ceiling of base times the bonus: 20 with 0.25 gives 25, and
    /// 20 with 0.33 gives 20 + ceil(6.6) = 27. characterStatus.isInvulnerable stays set through the
    /// dash and into the timed window that FinishBoatDash starts.
    /// </summary>
    public void InitiateBoatDash(float duration, Vector2 direction, int skillDamage, float knockbackStrength, GameObject damageEffect, float dashSpeed, BoatVoyage boatVoyage)
    {
        dashElapsedTime = 0;
        dashDamage = skillDamage;
        jumpInvulnerabilityTimer = 0;
        currentBoatVoyage = boatVoyage;

        boatVoyageDashCollider.SetAttributes(dashDamage + Mathf.CeilToInt(dashDamage * boatVoyageBonusDamageMultiplier), knockbackStrength, currentStats.critChance, damageEffect, true);

        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
        Vector3 dashEndPosition = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad), 0);
        dashDirection = (dashEndPosition - transform.position).normalized;
        dashDuration = duration;
        boatDashSpeed = dashSpeed;


        if (dashDirection.x > 0)
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        else
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);

        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        characterStatus.isInvulnerable = true;
        characterStatus.isUsingSkill = false;
        rigidBody.velocity = Vector2.zero;
        isPerformingBoatDash = true;

        boatVoyageDashCollider.gameObject.SetActive(true);

        // isOnBoat stays true after the dash until RemoveBoat; while it holds, ordinary dashes can
        // also use the boat collider.
        isOnBoat = true;
        animator.SetFloat("isOnBoat", 1);
        animator.Play("BoatStart", 0, 0);
    }

    public void SharkHasAppeared()
    {
        animator.SetFloat("isSharkActive", 1);
    }

    public void SharkHasLeft()
    {
        animator.SetFloat("isSharkActive", 0);
    }

    /// <summary>
    /// Hands invulnerability to the timed window instead of clearing it, so
    /// ProcessBoatDashInvulnerability ends it 0.5 s later.
    /// </summary>
    protected void FinishBoatDash()
    {
        isPerformingBoatDash = false;
        dashElapsedTime = 0;
        jumpInvulnerabilityTimer = 0;
        rigidBody.velocity = Vector2.zero;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;

        isInvulnerableAfterBoatDash = true;

        boatVoyageDashCollider.gameObject.SetActive(false);
    }

    public bool IsOnBoat()
    {
        return isOnBoat;
    }

    /// <summary>
    /// Notifies the voyage first, then plays BoatStop. isInSpecialAnimation blocks dashing until
    /// LeavingBoatFinished runs, unless OnDash clears it first.
    /// </summary>
    public void RemoveBoat()
    {
        currentBoatVoyage.BoatRemoved();
        isOnBoat = false;
        isLeavingBoat = true;
        characterStatus.isInSpecialAnimation = true;
        animator.SetFloat("isOnBoat", 0);
        animator.Play("BoatStop", 0, 0);
    }

    /// <summary>
    /// Clears the boat exit state once BoatStop is done.
    /// </summary>
    protected void LeavingBoatFinished()
    {
        isLeavingBoat = false;
        characterStatus.isInSpecialAnimation = false;
    }





    //Bountiful Fishing
    public void IncreaseFishCaughtAmount(int amount, FishSize fishSize)
    {
        // Catches are ignored once the stage is ending, so stats and materials stop changing.
        if (StageManager.instance.IsStageEnding())
            return;

        FishermanStageStatsManager fishermanStageStatsManager = StageStatsManager.instance as FishermanStageStatsManager;

        totalFishCaught += amount;

        // The heal threshold is 70 catches at level 1, 65 at level 2 and 60 at higher levels. For
        // example, at level 1 with 68 counted, a catch of 5 reaches 73, heals 1 and resets to 0,
        // dropping the extra 3.
        if (isBountifulFishingLearned)
        {
            currentBountifulFishCaught += amount;

            if (bountifulFishingLevel == 1)
            {
                if (currentBountifulFishCaught >= 70)
                {
                    currentBountifulFishCaught = 0;
                    HealCharacter(1);
                }
            }
            else if (bountifulFishingLevel == 2)
            {
                if (currentBountifulFishCaught >= 65)
                {
                    currentBountifulFishCaught = 0;
                    HealCharacter(1);
                }
            }
            else
            {
                if (currentBountifulFishCaught >= 60)
                {
                    currentBountifulFishCaught = 0;
                    HealCharacter(1);
                }
            }

        }

        // The cap comes after the Bountiful Fishing count, which keeps counting even once the
        // total is capped.
        if (totalFishCaught > 999)
            totalFishCaught = 999;

        // Trash catches add no material. Big and giant catches add one each, whatever amount is
        // passed.
        switch (fishSize)
        {
            case FishSize.Thrash:
                {
                    fishermanStageStatsManager.IncreaseTrashAmount(amount);
                    thrashCaught += amount;
                    break;
                }
            case FishSize.Regular:
                {
                    fishermanStageStatsManager.IncreaseRegularFishAmount(amount);
                    regularFishCaught += amount;

                    materialManager.AddMaterial(areaFishInfo.regularFish, amount);
                    break;
                }
            case FishSize.Big:
                {
                    fishermanStageStatsManager.IncreaseBigFishAmount(1);
                    bigFishCaught++;

                    materialManager.AddMaterial(areaFishInfo.bigFish, 1);
                    break;
                }
            case FishSize.Giant:
                {
                    fishermanStageStatsManager.IncreaseGiantFishAmount(1);
                    giantFishCaught++;

                    materialManager.AddMaterial(areaFishInfo.giantFish, 1);
                    break;
                }
        }

        // The UI and the Hoarder's Pride buff update after every counted catch.
        fishAmountUI.UpdateAmountText(totalFishCaught);

        DefineHoardersPrideBuff();
    }






    public void LearnBountifulFishing()
    {
        isBountifulFishingLearned = true;
    }


    public void IncreaseBountifulFishingLevel()
    {
        // Levels above 3 keep the level-3 threshold of 60 catches.
        bountifulFishingLevel++;
    }






    public void LearnLuckyCharm()
    {
        isLuckyCharmLearned = true;
    }

    public void IncreaseLuckyCharmCounter()
    {
        currentBadOutcomesCaught++;
    }

    public void IncreaseLuckyCharmLevel()
    {
        luckyCharmLevel++;
    }


    /// <summary>
    /// The threshold is 3 bad outcomes at level 1, 2 at level 2 and 1 at higher levels. A true
    /// result consumes the counter: at level 2, a count of 2 returns true and resets to 0.
    /// </summary>
    public bool ShouldLuckyCharmActivate()
    {
        if (luckyCharmLevel == 1)
        {
            if (currentBadOutcomesCaught >= 3)
            {
                currentBadOutcomesCaught = 0;
                return true;
            }
            else
                return false;
        }
        else if (luckyCharmLevel == 2)
        {
            if (currentBadOutcomesCaught >= 2)
            {
                currentBadOutcomesCaught = 0;
                return true;
            }
            else
                return false;
        }
        else
        {
            if (currentBadOutcomesCaught >= 1)
            {
                currentBadOutcomesCaught = 0;
                return true;
            }
            else
                return false;
        }
    }

    public bool IsLuckyCharmLearned()
    {
        return isLuckyCharmLearned;
    }







    /// <summary>
    /// Computes the buff right away, so fish caught before learning count.
    /// </summary>
    public void LearnHoardersPride()
    {
        isHoardersPrideLearned = true;

        DefineHoardersPrideBuff();
    }

    /// <summary>
    /// Integer division drops partial groups: 137 fish gives 5 groups and 0.125, and the 999 cap
    /// gives 39 groups and 0.975.
    /// </summary>
    private void DefineHoardersPrideBuff()
    {
        if (isHoardersPrideLearned)
        {
            int truncatedAmount = totalFishCaught / 25;

            currentHoardersPrideDamageBuff = truncatedAmount * .025f;
        }
        else
            currentHoardersPrideDamageBuff = 0;
    }

    public bool IsHoardersPrideLearned()
    {
        return isHoardersPrideLearned;
    }

    public float GetHoardersPrideDamageBuff()
    {
        return currentHoardersPrideDamageBuff;
    }






    public void LearnFoodChain()
    {
        isFoodChainLearned = true;
    }

    /// <summary>
    /// Each call adds 0.01, 0.02 or 0.03 by level; level 3 and above also add 0.01 to the perfect
    /// buff. At level 2, four calls give 0.08.
    /// </summary>
    public void IncreaseFoodChainBuff()
    {
        if (foodChainLevel == 1)
            currentFoodChainBuff += .01f;
        else if (foodChainLevel == 2)
            currentFoodChainBuff += .02f;
        else
        {
            currentFoodChainBuff += .03f;
            currentFoodChainPerfectBuff += .01f;
        }
    }

    /// <summary>
    /// Clears both Food Chain buffs together.
    /// </summary>
    public void ResetFoodChainBuff()
    {
        currentFoodChainBuff = 0;
        currentFoodChainPerfectBuff = 0;
    }

    public void IncreaseFoodChainLevel()
    {
        foodChainLevel++;
    }

    public float GetFoodChainBuff()
    {
        return currentFoodChainBuff;
    }

    public float GetFoodChainPerfectBuff()
    {
        return currentFoodChainPerfectBuff;
    }

    public bool IsFoodChainLearned()
    {
        return isFoodChainLearned;
    }






    public void LearnBlessingOfTheSea()
    {
        isBlessingOfTheSeaLearned = true;
    }

    /// <summary>
    /// Level 2 raises the great bonus to 0.10, level 3 starts the perfect bonus at 0.05, and higher
    /// levels change neither.
    /// </summary>
    public void IncreaseBlessingOfTheSeaLevel()
    {
        blessingOfTheSeaLevel++;

        if (blessingOfTheSeaLevel == 2)
        {
            blessingOfTheSeaGreatBonus += .05f;
        }
        else if (blessingOfTheSeaLevel == 3)
        {
            blessingOfTheSeaPerfectBonus += .05f;
        }
    }

    public float GetBlessingOfTheSeaGreatBonus()
    {
        return blessingOfTheSeaGreatBonus;
    }

    public float GetBlessingOfTheSeaPerfectBonus()
    {
        return blessingOfTheSeaPerfectBonus;
    }

    public int GetBlessingOfTheSeaLevel()
    {
        return blessingOfTheSeaLevel;
    }

    public bool IsBlessingOfTheSeaLearned()
    {
        return isBlessingOfTheSeaLearned;
    }








    public void LearnSharpLine()
    {
        isSharpLineLearned = true;
    }

    public int GetSharpLineLevel()
    {
        return sharpLineLevel;
    }

    public void IncreaseSharpLineLevel()
    {
        sharpLineLevel++;
    }

    public bool IsSharpLineLearned()
    {
        return isSharpLineLearned;
    }







    /// <summary>
    /// Adds 0.1 to the strength when Blessing of the Sea is at level 2 or 3 at the moment this is
    /// learned.
    /// </summary>
    public void LearnPassionateFishing()
    {
        isPassionateFishingLearned = true;

        if(blessingOfTheSeaLevel == 2)
        {
            currentPassionateFishingStrength += .1f;
        }
        else if (blessingOfTheSeaLevel == 3)
        {
            currentPassionateFishingStrength += .1f;
        }
    }

    /// <summary>
    /// Changes only the level; the strength stays where LearnPassionateFishing left it.
    /// </summary>
    public void IncreasePassionateFishingLevel()
    {
        passionateFishingLevel++;
    }

    public float GetCurrentPassionateFishingStrength()
    {
        return currentPassionateFishingStrength;
    }

    public int GetPassionateFishingLevel()
    {
        return passionateFishingLevel;
    }

    public bool IsPassionateFishingLearned()
    {
        return isPassionateFishingLearned;
    }





    /// <summary>
    /// Saves gold and materials, stops the body and switches input to the UI map, so gameplay input
    /// no longer reaches the character.
    /// </summary>
    public override void ProcessEndOfStage()
    {
        goldManager.SaveGoldCollected();
        materialManager.SaveMaterialsCollected();

        characterStatus.isEndingStage = true;
        characterStatus.isMoving = false;
        rigidBody.velocity = Vector3.zero;
        playerInput.SwitchCurrentActionMap("UI");
    }


    /// <summary>
    /// Deals the stored rippling jump damage with the current crit chance.
    /// </summary>
    protected void SpawnWaterRipple()
    {
        GameObject instance = Instantiate(waterRipplePrefab, transform.position, Quaternion.identity);
        BurstAttack parameters = instance.GetComponent<BurstAttack>();
        parameters.DefineParameters(ripplingJumpDamage, 0, currentStats.critChance);
    }

    public void SetRipplingJumpDamage(int damage)
    {
        // Applies the saved skill damage buff with rounding up: 10 with a 0.15 buff gives 10 +
        // ceil(1.5) = 12.
        ripplingJumpDamage = damage + Mathf.CeilToInt(damage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }


    public void SetBobberRippleDamage(int damage)
    {
        // Uses the same skill damage buff formula as SetRipplingJumpDamage, for the ripple set on
        // the dash collider.
        dashCollider.SetRippleDamage(damage + Mathf.CeilToInt(damage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage)));
    }

    public void SetLuringJumpParameters(float damageBonus, float outcomeBonus)
    {
        dashCollider.SetLuringMovementDamageBonus(damageBonus);
        dashCollider.SetLuringMovementOutcomeBonus(outcomeBonus);
    }

    /// <summary>
    /// Read by InitiateBoatDash and OnDash; 0 keeps the boat dash at base damage and leaves
    /// ordinary dashes without the boat collider.
    /// </summary>
    public void SetBoatVoyageDamageBonus(float multiplier)
    {
        boatVoyageBonusDamageMultiplier = multiplier;
    }



}
