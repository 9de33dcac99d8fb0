/*
 * Player character that dashes by planting ground needles, travels to hooks on a sewing journey,
 * and absorbs hits through shields, block rolls and timed invulnerability. Update checks for
 * journey arrival and runs the post-journey invulnerability timer, while FixedUpdate either drives
 * the journey at a fixed velocity or hands movement to characterMovement. Threads reported through
 * ConnectThread are gathered in currentConnectingThreads, handed to the next needle planted by a
 * dash or by the emergency kit, and then cleared. Custom fitting runs as PrepareForCustomFitting,
 * then ActivateCustomFitting, then SpendCustomFitting once per charge, and a dash can cancel the
 * preparation.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using UnityEngine.InputSystem;

public class Seamstress : Character
{
    /// <summary>
    /// Disabled for the whole sewing journey and re-enabled in FinishSewingJourney.
    /// </summary>
    public Collider2D characterCollider;
    /// <summary>
    /// Units per second along the normalized journey direction; with a 0.02 s physics step the body
    /// moves 0.1 per step, which equals the arrival distance threshold.
    /// </summary>
    public float sewingJourneySpeed = 5f;
    /// <summary>
    /// Threads waiting for the next needle; each planted needle takes every entry, and the list is
    /// then cleared so that no thread is attached to two needles.
    /// </summary>
    public List<ConnectingThread> currentConnectingThreads;
    public GameObject groundNeedlePrefab;
    public GameObject lightningBoltPrefab;
    public SeamstressDashCollider dashCollider;
    public SkillDamageCollider sewingJourneyDamageCollider;
    [SerializeField] protected bool staticEnergyLearned;
    /// <summary>
    /// Starts at 1 and is only ever incremented; the charged-armor bolt maps levels 1 to 3 to a
    /// multiplier and gives 0 for any other level.
    /// </summary>
    [SerializeField] protected int staticEnergyLevel = 1;
    [SerializeField] protected bool apocalypticFashionLearned;
    [SerializeField] protected int apocalypticFashionLevel = 1;
    /// <summary>
    /// Set by LearnLightningOnDashNeedle; once set, every dash needle calls a lightning bolt.
    /// </summary>
    protected bool callLightningOnDashNeedle;
    /// <summary>
    /// Seconds of damage immunity after a journey ends, counted by elapsedTime in Update.
    /// </summary>
    float invulnerabilityTimeAfterJourney = 0.5f;

    /// <summary>
    /// True from ActivateCustomFitting until SpendCustomFitting has used up the charges.
    /// </summary>
    private bool isCustomFittingActive;
    private bool isSewingJourneyInProgress;
    private SewingJourneyHook sewingJourneyHook;
    private Vector3 sewingJourneyDirection;
    /// <summary>
    /// True only between PrepareForCustomFitting and either activation or a dash that cancels it;
    /// knockback is suppressed meanwhile.
    /// </summary>
    private bool isPerformingCustomFitting;
    private int customFittingCharges;
    /// <summary>
    /// Reset to 0 when a journey finishes, and advanced only while isInvulnerableAfterJourney
    /// holds.
    /// </summary>
    float elapsedTime;
    bool isInvulnerableAfterJourney;
    /// <summary>
    /// Zero means charged armor is not active; any positive value makes a successful block summon a
    /// bolt.
    /// </summary>
    private float chargedArmorDamageMultiplier;
    private bool emergencySewingKitLearned;

    private void Awake()
    {
        characterClass = CharacterClass.Seamstress;
    }

    private void Update()
    {
        if (isInitialized)
        {
            ProcessAfterEventInvulnerability();

            CheckAnimation();

            LookAtCursor();

            ProcessAfterLevelUpInvulnerability();

            hurtManager.ProcessInvulnerability();

            // Arrival is checked by distance each frame. Having passed the hook along the journey
            // direction also counts as arrival.
            if (isSewingJourneyInProgress && (Vector3.Distance(transform.position, sewingJourneyHook.transform.position) < 0.1f ||
                Vector3.Dot(sewingJourneyHook.transform.position - transform.position, sewingJourneyDirection) <= 0f))
            {
                FinishSewingJourney();
            }

            // Because this runs after FinishSewingJourney in the same frame, the arrival frame
            // already counts; both immunity flags clear once more than 0.5 s has accumulated,
            // about 30 frames at 60 fps.
            if (isInvulnerableAfterJourney)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime > invulnerabilityTimeAfterJourney)
                {
                    isInvulnerableAfterJourney = false;
                    characterStatus.isInvulnerable = false;
                }
            }
        }
    }

    /// <summary>
    /// During a journey velocity is written directly on each physics step, bypassing
    /// characterMovement so that input cannot steer; otherwise normal movement runs.
    /// </summary>
    void FixedUpdate()
    {
        if (isInitialized)
        {
            if (isSewingJourneyInProgress)
            {
                rigidBody.velocity = new Vector2(sewingJourneySpeed * sewingJourneyDirection.x, sewingJourneySpeed * sewingJourneyDirection.y);
            }
            else
            {
                characterMovement.Move();
            }
        }
    }

    /// <summary>
    /// Resolves an avoidable hit in priority order: post-journey immunity and the status guards
    /// ignore it, a shield absorbs it, a block roll absorbs it, and only then does health drop.
    /// Shield and block still knock back and set isHurt, so the hurt guard ignores further hits
    /// until isHurt is cleared elsewhere.
    /// </summary>
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3)
    {
        if (isInvulnerableAfterJourney)
        {
            return;
        }

        if (!characterStatus.isDead && !characterStatus.isHurt && !characterStatus.isDashing && !isInGobMode && 
            !characterStatus.isInvulnerable && !characterJustLeveledUp && !characterMovement.isInvulnerableAfterDash)
        {
            // A shield is consumed by the first hit and counts as a block, with no health loss and
            // no block roll.
            if (statusEffectManager.isShielded)
            {
                statusEffectManager.RemoveStatusEffect("Shield");
                ApplyKnockback(damageOriginPosition, knockbackStrength);
                characterStatus.isHurt = true;
                characterStatus.justBlockedAttack = true;
                FoodSystemManager.instance.ReactToPlayerBlock();
            }
            else
            {
                bool didBlockAttack = false;
                // With blockChance 0 no random number is drawn; with blockChance 0.25 a roll in
                // [0, 1] below 0.25 blocks, about one hit in four.
                if (currentStats.blockChance > 0)
                {
                    didBlockAttack = UnityEngine.Random.Range(0f, 1f) < currentStats.blockChance;
                }

                if (didBlockAttack)
                {
                    FoodSystemManager.instance.ReactToPlayerBlock();
                    StageStatsManager.instance.IncreaseTimesBlocked(1);
                    soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");

                    // Bolt damage is the dodge skill's damage times this multiplier, rounded up:
                    // 12 × 0.5 gives 6, and 13 × 0.5 = 6.5 gives 7.
                    if(chargedArmorDamageMultiplier > 0f)
                    {
                        GameObject lightningBoltObject = Instantiate(lightningBoltPrefab, transform.position, Quaternion.identity);
                        WeaverLightningBolt lightningBolt = lightningBoltObject.GetComponent<WeaverLightningBolt>();
                        // Static energy is read from the stage's player object rather than from
                        // this instance; if that object has no Seamstress component, the bolt gets
                        // no static energy.
                        Seamstress player = StageManager.instance.player.GetComponent<Seamstress>();
                        bool isStaticEnergyLearned = false;
                        float staticEnergyMultiplier = 0;
                        if (player != null && player.IsStaticEnergyLearned())
                        {
                            isStaticEnergyLearned = true;
                            // Levels 1, 2 and 3 give 0.3, 0.4 and 0.5; any other level leaves the
                            // multiplier at 0 while isStaticEnergyLearned stays true.
                            switch (player.GetStaticEnergyLevel())
                            {
                                case 1:
                                    staticEnergyMultiplier = 0.3f;
                                    break;
                                case 2:
                                    staticEnergyMultiplier = 0.4f;
                                    break;
                                case 3:
                                    staticEnergyMultiplier = 0.5f;
                                    break;
                                default:
                                    break;
                            }
                        }
                        lightningBolt.DefineParameters(Mathf.CeilToInt(skillManager.dodgeSkill.skillDamage * chargedArmorDamageMultiplier),
                            currentStats.critChance, false, isStaticEnergyLearned, staticEnergyMultiplier);
                        // The dash-needle bolt passes the dodge skill's ID, but this block bolt's
                        // collider is tagged -1.
                        lightningBolt.skillDamageCollider.skillID = -1;
                        (StageStatsManager.instance as SeamstressStageStatsManager).IncreaseAmountOfLightningBoltsSummoned(1);
                    }

                    ApplyKnockback(damageOriginPosition, knockbackStrength);
                    characterStatus.isHurt = true;
                    characterStatus.justBlockedAttack = true;
                }
                else
                {
                    // Health is lowered before the check, so a hit that takes health to 0 or below
                    // goes to ProcessDeath and skips knockback and the emergency kit.
                    healthManager.DecreaseHealth(amount);
                    if (healthManager.GetCurrentHealth() > 0)
                    {
                        FoodSystemManager.instance.ReactToPlayerHurt();
                        ElixirSystemManager.instance.ReactToPlayerHurt();
                        soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                        ApplyKnockback(damageOriginPosition, knockbackStrength);
                        characterStatus.isHurt = true;
                        characterStatus.justBlockedAttack = false;
                        hurtManager.ApplyVignetteEffect();

                        // The emergency sewing kit plants a needle on every hit the player
                        // survives, in the same way a dash does, and counts it as a dodge in stage
                        // stats, but performs no dash and calls no dash-needle lightning.
                        if (emergencySewingKitLearned)
                        {
                            GameObject initialThreadObject = Instantiate(groundNeedlePrefab, transform.position, Quaternion.identity);
                            GroundNeedle initialNeedle = initialThreadObject.GetComponent<GroundNeedle>();
                            SeamstressStageStatsManager stageStatsManager = StageStatsManager.instance as SeamstressStageStatsManager;
                            stageStatsManager.IncreaseAmountOfGroundNeedlesCreated(1);
                            stageStatsManager.IncreaseAmountOfDodges(1);
                            // Same 0.16 offset and thread hand-off as OnDash: all waiting threads
                            // join this needle, and the list is emptied before the new thread
                            // links to the player.
                            initialNeedle.DefineInitialThreadConnectingPoint(transform, 0.16f);
                            for (int i = 0; i < currentConnectingThreads.Count; i++)
                            {
                                initialNeedle.ConnectThreadToNeedle(currentConnectingThreads[i]);
                            }
                            currentConnectingThreads.Clear();
                            initialNeedle.ConnectInitialThreadToPlayer();
                        }
                    }
                    else
                    {
                        soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                        ProcessDeath();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Skips the dash, invulnerability, post-journey, level-up and after-dash guards as well as the
    /// block roll; only death, an active hurt state or gob mode stop it, and a shield still absorbs
    /// it. The survive and death branches follow DoDamageToCharacter.
    /// </summary>
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3)
    {
        if (!characterStatus.isDead && !characterStatus.isHurt && !isInGobMode)
        {
            if (statusEffectManager.isShielded)
            {
                statusEffectManager.RemoveStatusEffect("Shield");
                ApplyKnockback(damageOriginPosition, knockbackStrength);
                characterStatus.isHurt = true;
                characterStatus.justBlockedAttack = true;
                FoodSystemManager.instance.ReactToPlayerBlock();
            }
            else
            {
                healthManager.DecreaseHealth(amount);
                if (healthManager.GetCurrentHealth() > 0)
                {
                    FoodSystemManager.instance.ReactToPlayerHurt();
                    ElixirSystemManager.instance.ReactToPlayerHurt();
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                    ApplyKnockback(damageOriginPosition, knockbackStrength);
                    characterStatus.isHurt = true;
                    characterStatus.justBlockedAttack = false;
                    hurtManager.ApplyVignetteEffect();
                    if (emergencySewingKitLearned)
                    {
                        GameObject initialThreadObject = Instantiate(groundNeedlePrefab, transform.position, Quaternion.identity);
                        GroundNeedle initialNeedle = initialThreadObject.GetComponent<GroundNeedle>();
                        SeamstressStageStatsManager stageStatsManager = StageStatsManager.instance as SeamstressStageStatsManager;
                        stageStatsManager.IncreaseAmountOfGroundNeedlesCreated(1);
                        stageStatsManager.IncreaseAmountOfDodges(1);
                        initialNeedle.DefineInitialThreadConnectingPoint(transform, 0.16f);
                        for (int i = 0; i < currentConnectingThreads.Count; i++)
                        {
                            initialNeedle.ConnectThreadToNeedle(currentConnectingThreads[i]);
                        }
                        currentConnectingThreads.Clear();
                        initialNeedle.ConnectInitialThreadToPlayer();
                    }
                }
                else
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                    ProcessDeath();
                }
            }
        }
    }

    /// <summary>
    /// The direction is fixed once here, so if the hook moves the journey still follows the old
    /// line and ends when the hook falls behind it. A hook at the player's own position gives a
    /// zero direction, whose dot product is 0, so Update ends the journey on its next frame.
    /// </summary>
    public void InitiateSewingJourney(SewingJourneyHook hook, int skillDamage, float knockbackStrength, float critChance, GameObject damageEffect)
    {
        sewingJourneyDamageCollider.SetAttributes(skillDamage, knockbackStrength, critChance, damageEffect, true);
        sewingJourneyHook = hook;
        sewingJourneyDirection = (hook.transform.position - transform.position).normalized;
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        // Stays set after arrival; Update clears it 0.5 s later, or a dash clears it at once.
        characterStatus.isInvulnerable = true;
        rigidBody.velocity = Vector2.zero;
        isSewingJourneyInProgress = true;
        // The body collider stays off until arrival so the body does not collide during the
        // journey; only the journey damage collider is active.
        characterCollider.enabled = false;
        sewingJourneyDamageCollider.gameObject.SetActive(true);
        animator.Play("SewingJourney");
        soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/Sewing_Journey");
    }

    /// <summary>
    /// Notifies the hook before dropping the reference, which Update does not touch again because
    /// isSewingJourneyInProgress is now false. characterStatus.isInvulnerable is left on and handed
    /// to the post-journey timer.
    /// </summary>
    void FinishSewingJourney()
    {
        elapsedTime = 0;
        isSewingJourneyInProgress = false;
        characterStatus.isImmobilized = false;
        characterStatus.isInSpecialAnimation = false;
        isInvulnerableAfterJourney = true;
        rigidBody.velocity = Vector2.zero;
        sewingJourneyHook.ReachDestination();
        sewingJourneyHook = null;
        characterStatus.isUsingSkill = false;
        characterCollider.enabled = true;
        sewingJourneyDamageCollider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Immobilizes the player and starts the fitting animation; the charges arrive later through
    /// ActivateCustomFitting, which does nothing if a dash has cancelled the preparation first.
    /// </summary>
    public void PrepareForCustomFitting()
    {
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        isPerformingCustomFitting = true;
        rigidBody.velocity = Vector2.zero;
        animator.Play("FittingStart");
    }

    public void ActivateCustomFitting(int chargesAmount)
    {
        if (isPerformingCustomFitting)
        {
            isCustomFittingActive = true;
            isPerformingCustomFitting = false;
            characterStatus.isUsingSkill = false;
            animator.Play("FittingStop");
            customFittingCharges = chargesAmount;
        }
    }

    /// <summary>
    /// Releases the immobilization that activation leaves in place; until this runs,
    /// isInSpecialAnimation makes OnDash return before it plants a needle.
    /// </summary>
    public void CustomFittingFinished()
    {
        characterStatus.isImmobilized = false;
        characterStatus.isInSpecialAnimation = false;
    }

    public bool IsCustomFittingActive()
    {
        return isCustomFittingActive;
    }

    /// <summary>
    /// Each spend removes one charge, and activation ends when the count reaches exactly 0; with 3
    /// charges, the third spend ends it.
    /// </summary>
    public void SpendCustomFitting()
    {
        customFittingCharges--;
        if (customFittingCharges == 0)
        {
            isCustomFittingActive = false;
        }
    }

    public void ConnectThread(ConnectingThread thread)
    {
        currentConnectingThreads.Add(thread);
    }

    /// <summary>
    /// Knockback is suppressed only while the fitting is being prepared; damage and hurt state
    /// still apply.
    /// </summary>
    protected override void ApplyKnockback(Vector3 damageOriginPosition, float knockbackStrength)
    {
        if (!isPerformingCustomFitting)
        {
            base.ApplyKnockback(damageOriginPosition, knockbackStrength);
        }
    }

    /// <summary>
    /// Fills the health, basic attack, special attack and dodge indicators from the current weapon
    /// and the dodge skill.
    /// </summary>
    protected override void InitializeActionsUI()
    {
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, mainActionsSprites.basicAttackDisabledSprite,
    mainActionsSprites.basicAttackEnabledSprite, false, 0, 0);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, characterAttack.currentWeapon.GetWeaponNameLocalizedString(),
            characterAttack.currentWeapon.weaponLevel, true, characterAttack.currentWeapon.GetWeaponDescriptionLocalizedString(),
            characterAttack.currentWeapon.weaponDamage, characterAttack.currentWeapon.weaponAttackSpeed,
            characterAttack.currentWeapon.GetWeaponID(), 0);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, mainActionsSprites.specialAttackDisabledSprite,
    mainActionsSprites.specialAttackEnabledSprite, false, 0, 0);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.disabledSkillSprite,
    skillManager.dodgeSkill.enabledSkillSprite, true, 3, 0);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.skillNameLocalizedString,
            skillManager.dodgeSkill.GetCurrentLevel(), skillManager.dodgeSkill.hasMoreThanOneLevel, skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(),
            skillManager.dodgeSkill.skillDamage, skillManager.dodgeSkill.skillCooldown, skillManager.dodgeSkill.skillID, 0);
    }

    /// <summary>
    /// Cancels post-journey immunity, a pending fitting and any charging skill before it checks
    /// isInSpecialAnimation, so these cancellations happen even when the dash is then refused.
    /// </summary>
    public override void OnDash(InputAction.CallbackContext context)
    {
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing && !isSewingJourneyInProgress)
        {
            if (isInvulnerableAfterJourney)
            {
                isInvulnerableAfterJourney = false;
                characterStatus.isInvulnerable = false;
            }
            if (isPerformingCustomFitting)
            {
                isPerformingCustomFitting = false;
                characterStatus.isInSpecialAnimation = false;
                characterStatus.isImmobilized = false;
            }
            if (currentSkillBeingCharged != null)
            {
                ReleasedSkillCharge();
            }

            if (characterStatus.isInSpecialAnimation)
                return;

            // Every accepted dash plants a needle at the current position and counts as both a
            // needle and a dodge in stage stats.
            GameObject groundNeedleObject = Instantiate(groundNeedlePrefab, transform.position, Quaternion.identity);
            GroundNeedle groundNeedle = groundNeedleObject.GetComponent<GroundNeedle>();
            SeamstressStageStatsManager stageStatsManager = StageStatsManager.instance as SeamstressStageStatsManager;
            stageStatsManager.IncreaseAmountOfGroundNeedlesCreated(1);
            stageStatsManager.IncreaseAmountOfDodges(1);
            groundNeedle.DefineInitialThreadConnectingPoint(transform, 0.16f);
            for (int i = 0; i < currentConnectingThreads.Count; i++)
            {
                groundNeedle.ConnectThreadToNeedle(currentConnectingThreads[i]);
            }
            currentConnectingThreads.Clear();
            groundNeedle.ConnectInitialThreadToPlayer();
            if (callLightningOnDashNeedle)
            {
                // The dash-needle bolt deals 2.5 times the dodge damage, rounded up: 10 gives 25,
                // and 7 gives 17.5, rounded to 18.
                groundNeedle.CallLightningBolt(Mathf.CeilToInt(skillManager.dodgeSkill.skillDamage * 2.5f), false, currentStats.critChance, skillManager.dodgeSkill.skillID);
            }

            // The dash starts only after the needle has been planted at the position before the
            // dash.
            characterMovement.PerformDash();
        }
    }

    /// <summary>
    /// Only performed presses reach UseSpecialSkill; other input phases go only through the base
    /// handling.
    /// </summary>
    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        base.OnSpecialSkill(context);
        if (context.performed)
        {
            skillManager.UseSpecialSkill(false);
        }
    }

    public void LearnStaticEnergy()
    {
        staticEnergyLearned = true;
    }

    public bool IsStaticEnergyLearned()
    {
        return staticEnergyLearned;
    }

    public void IncreaseStaticEnergyLevel()
    {
        staticEnergyLevel++;
    }

    public int GetStaticEnergyLevel()
    {
        return staticEnergyLevel;
    }

    public void LearnLightningOnDashNeedle()
    {
        callLightningOnDashNeedle = true;
    }

    public void LearnApocalypticFashion()
    {
        apocalypticFashionLearned = true;
    }

    public bool IsApocalypticFashionLearned()
    {
        return apocalypticFashionLearned;
    }

    public void IncreaseApocalypticFashionLevel()
    {
        apocalypticFashionLevel++;
    }

    public int GetApocalypticFashionLevel()
    {
        return apocalypticFashionLevel;
    }

    /// <summary>
    /// Reads the setting on each call and, when the indicator is shown, refreshes the remaining
    /// dodge uses at the same time.
    /// </summary>
    public override void ToggleAccessibilityDodgeIndicator()
    {
        if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
        {
            accessibilityDodgeIndicator.gameObject.SetActive(true);
            accessibilityDodgeIndicator.UpdateNumberOfUses(skillManager.dodgeSkill.GetCurrentNumberOfUses());
        }
        else
        {
            accessibilityDodgeIndicator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The yarn popper and electrifying design multipliers live on the dash collider, while the
    /// charged-armor multiplier is stored here for block handling.
    /// </summary>
    public void SetYarnPopperDamageMultiplier(float amount)
    {
        dashCollider.SetYarnPopperDamageMultiplier(amount);
    }

    public void SetElectrifyingDesignDamageMultiplier(float amount)
    {
        dashCollider.SetElectrifyingDesignDamageMultiplier(amount);
    }

    public void LearnEmergencySewingKit()
    {
        emergencySewingKitLearned = true;
    }

    public void SetChargedArmorDamageMultiplier(float amount)
    {
        chargedArmorDamageMultiplier = amount;
    }
}
