using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.InputSystem;
using System.Collections.Generic;
using UnityEngine.UI;

/** The Hanvilton class.
* It contains methods and parameters unique to this character.
*/
public class Blacksmith : Character
{
    // VISUAL EFFECTS AND UI
    public SkillDurationIndicator legendaryAxeIndicator;
    public GameObject forgeShockwavePrefab;
    public GameObject forgeBurstPrefab;
    public GameObject forgingSpecialUIPrefab;
    public GameObject durabilityUIPrefab;
    public Collider2D characterCollider;

    [Header("Special Command Vars")]
    public InvulnerabilityBuff invulnerabilityBuff;

    [Header("Dual Axes Vars")]
    public ForgedWeaponSkillCollider spearDashCollider;

    [Header("Claymore Vars")]
    public ForgedWeaponSkillCollider claymoreStressTestCollider;
    public ClaymoreHeroicTechniqueCollider claymoreHeroicCollider;

    [Header("Buffs")]
    public StatBuff preciseAnswerBuff; // From the fourth levelupMenu
    public StatBuff quickResponceBuff; // From the fourth levelupMenu
    public StatBuff impactfulCounterBuff; // From the fourth levelupMenu
    public BlacksmithDashCollider dashCollider;

    [Header("Anvil Skills")]
    public WeaponSkillList anvilSkillList;
    [SerializeField]
    private List<WeaponSkill> currentAnvilSkills = new List<WeaponSkill>();
    private BlacksmithCharacterAttack blacksmithCharacterAttack;
    private bool isUsingSpecialCommand;
    private bool isForgingWeapon;
    private bool isForgingUIActive;
    private bool isUpgradingWeapon;

    private int currentWeaponUpgradeLevel;
    private float currentWeaponUpgradeBaseChance = 1f;
    private float currentUpgradeDamageBonus;
    private float currentChanceToUpgradeMoreThanOneLevel;
    private float currentAnnealingBonus;
    private WeaponDurabilityUI durabilityUI;
    private ForgingSpecialUI forgingSpecialUI;
    private BlacksmithSpecialCommand specialSkill;
    private ForgeableWeaponType weaponTypeToForge;

    // BUFFS AND DEBUFFS
    private bool IsAnnealingActive;
    private float chargingMovSpeedDebuff;
    private bool isCharging;
    private CharacterSkill currentStressTestSkill;
    private int dualAxesMasteryLevel;
    private int spearMasteryLevel;
    private int claymoreMasteryLevel;

    private bool isForgingShockwaveActive;
    private bool isForgingBurstActive;

    private bool isSharpnessApllied;
    private int maxSharpnessLevel;
    private int currentSharpnessLevel;
    private float currentSharpnessCritBonus;
    private int maxSharpnessHits;
    private int sharpnessHitsLeft;

    private bool isHeroicThirdWaveActive;
    private bool isHeroicInvulnerabilityActive;
    private float heroicInvulnerabilityElapsedTime;
    private float heroicInvulnerabilityDuration;

    private DualAxesHeroicSpawner currentHeroicAxeSpawner;

    private bool isLegendaryWeaponEquipped;
    private bool isLegendaryAxeInvulnerabilityActive;
    [Tooltip("Duration in seconds of the invulnerability debuff active while Legendary Weapons and Special skill.")]
    private float legendaryAxeInvulnerabilityDuration = 3f;
    private float legendaryAxeInvulnerabilityElapsedTime;
    private float legendaryWeaponDurabilityElapsedTime;

    private int weaponSoulLevel;
    private int metallicAlloyLevel;
    private int combatExpertiseLevel;
    private int augmentMasteryLevel;
    private int betterGripLevel;
    [SerializeField, Tooltip("Chance to not use weapon 'life'/'durability' when attacking or casting normal skills.")]
    private float chanceToNotUseDurability = 0f;
    private bool learnedUpgradeWeapon;
    private bool impactfulCounterLearned;
    private bool quickResponseLearned;
    private bool preciseAnswerLearned;

    private float motivationalBoostDuration;
    private float motivationalBoostTimer;
    private bool isMotivationalBoostActive;

    private int sharpeningAdvanceDurabilityRegen;
    private int regenerativeImpactDurabilityRegen;

    private bool isPerformingDualAxesStressTest;
    private bool isPerformingSpearStressTest;
    private DualAxesStressTest dualAxesStressTest;
    private SpearStressTestSpawner spearStressTestSpawner;

    /** Stop the loop sound
    */
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    /** Stop the loop sound
    */
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Awake()
    {
        characterClass = CharacterClass.Blacksmith;
        // Instantiate gives this character its own copy of the buff, so later changes to it never
        // touch the shared asset.
        invulnerabilityBuff = Instantiate(invulnerabilityBuff);
    }

    /** Set up the components of the character.
    */
    public override void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        durabilityUI = GameplayUIManager.instance.SpawnSpecialUIOnSpecialCommand(durabilityUIPrefab).GetComponent<WeaponDurabilityUI>();
        mainCamera = _mainCamera;

        // Capture the components
        characterStatus = GetComponent<CharacterStatus>();
        characterMovement = GetComponent<CharacterMovement>();
        characterAttack = GetComponent<CharacterAttack>();
        healthManager = GetComponent<CharacterHealthManager>();
        goldManager = GetComponent<CharacterGoldManager>();
        experienceManager = GetComponent<CharacterExperienceManager>();
        skillManager = GetComponent<CharacterSkillManager>();
        materialManager = GetComponent<CharacterMaterialManager>();
        hurtManager = GetComponent<DamageFlashManager>();
        statusEffectManager = GetComponent<CharacterStatusEffectManager>();
        animator = GetComponent<Animator>();
        rigidBody = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        // Capture Crosshair
        crosshairHolder = StageManager.instance.gamepadCrosshairHolder;
        crosshairSprite = StageManager.instance.gamepadCrosshairSprite;

        // Copy base stats to current stats (so that temporary changes such as status/buff/debuff do not affect player saved stats)
        baseStats = Instantiate(baseStats);
        // >>>>>>>>> CHECK FOR PERMANENT BUFF EFFECTS FROM SAVED DATA <<<<<<<<<<
        ApplyPermanentBuffs();

        // Order matters here: baseStats is cloned first, the permanent buffs are applied to that
        // clone, and only then is currentStats cloned from it, so the buffs reach the current
        // stats without being written into the saved asset.
        currentStats = Instantiate(baseStats);
        baseMagnetizerRadius = magnetizeCollider.radius;

        // Initialize components
        statusEffectManager.Initialize(this);
        characterMovement.Initialize(mainCamera, characterStatus, currentStats, animator, skillManager, crosshairSprite.transform, characterAttack);
        characterAttack.Initialize(mainCamera, characterStatus, currentStats, animator, crosshairSprite.transform, skillManager, statusEffectManager);
        // Many methods below call through this cast. It is null if the attached CharacterAttack is
        // not a BlacksmithCharacterAttack.
        blacksmithCharacterAttack = characterAttack as BlacksmithCharacterAttack;
        experienceManager.Initialize(characterStatus, animator);
        healthManager.Initialize(currentStats);
        skillManager.Initialize(mainCamera, characterAttack, characterMovement, currentStats, characterStatus, animator, characterAttack.currentWeapon, crosshairSprite.transform, statusEffectManager);
        hurtManager.SetPostProcessVolume(postProcessVolume);
        characterAttack.ApplyWeaponSkills();
        
        // INITIALIZE CLOTHING SYSTEM 
        if (SaveStateManager.instance.IsWeavingSystemUnlocked() && clothingSkillManager != null)
        {
            clothingSkillManager.Initialize(this);
        }

        InitializeActionsUI();
        InitializeStatPanel();

        // Check if Accessibility Settings are Active
        if (SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting())
        {
            accessibilityOutline.SetActive(true);
        }
        if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
        {
            accessibilityDodgeIndicator.gameObject.SetActive(true);
        }

        // Initialize Hanvilton's Special Command
        specialSkill = skillManager.GetSpecialSkill() as BlacksmithSpecialCommand;

        // >>>> LOAD PLAYER'S SMITH SKILLS AND STATUS <<<<
        // ================================================
        if (SaveStateManager.instance.IsSmithingSystemUnlocked())
        {
            // Load ForgingSystem skills and levels
            SerializableDictionary<int, int> forgingSkills = SaveStateManager.instance.LoadSmithingSystemSkills(CharacterClass.Blacksmith);
            // Only skills found in the saved dictionary are instantiated. Each copy takes its
            // saved level and applies its effect to currentStats and to the weapon equipped at
            // load time.
            for (int i = 0; i < anvilSkillList.weaponSkills.Count; i++)
            {
                // Check if skill was learned and add it to the available skills if true
                if (forgingSkills.ContainsKey(anvilSkillList.weaponSkills[i].skillID))
                {
                    WeaponSkill fSkill = Instantiate(anvilSkillList.weaponSkills[i]);
                    fSkill.SetSkillLevel(forgingSkills[anvilSkillList.weaponSkills[i].skillID]);
                    fSkill.ApplySkillEffect(currentStats, blacksmithCharacterAttack.currentWeapon);
                    currentAnvilSkills.Add(fSkill);
                }
            }
        }
        // ================================================

        // >>>> INITIALIZE FORGING SPECIAL UI <<<<
        // =======================================
        forgingSpecialUI = GameplayUIManager.instance.SpawnSpecialUI(forgingSpecialUIPrefab).GetComponent<ForgingSpecialUI>();
        // The forging UI is spawned once and kept hidden. UseSpecialSkill shows it only when there
        // is no weapon to repair.
        forgingSpecialUI.gameObject.SetActive(false);
        // =======================================

        isInitialized = true;
    }

    /** Shows or hide the Pause Menu.
    * Used for the PlayerInput component event system.
    * @see Character.OnPressStart
    */
    public override void OnPressStart(InputAction.CallbackContext context)
    {
        // Add another check for the special command, so that it doesn't trigger the pausing game event
        if (context.performed && !characterStatus.isLevelingUp && !isForgingUIActive)
        {
            GameplayUIManager.instance.TogglePauseMenu();
        }
    }

    /** Initialize the actions UI
    * @see Character.InitializeActionsUI
    */
    protected override void InitializeActionsUI()
    {
        // Initialize the Health UI
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);

        // Attack
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, mainActionsSprites.basicAttackDisabledSprite, mainActionsSprites.basicAttackEnabledSprite, false);

        // Special
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, (mainActionsSprites.specialAttackDisabledSprite), mainActionsSprites.specialAttackEnabledSprite, false);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, skillManager.GetSpecialSkill().skillNameLocalizedString, skillManager.GetSpecialSkill().GetCurrentLevel(), skillManager.GetSpecialSkill().hasMoreThanOneLevel, skillManager.GetSpecialSkill().GetSkillDescriptionLocalizedString(), skillManager.GetSpecialSkill().skillDamage, skillManager.GetSpecialSkill().skillCooldown, skillManager.GetSpecialSkill().skillID);

        // Dash
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge, (skillManager.dodgeSkill.disabledSkillSprite), skillManager.dodgeSkill.enabledSkillSprite, false);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.skillNameLocalizedString, skillManager.dodgeSkill.GetCurrentLevel(), skillManager.dodgeSkill.hasMoreThanOneLevel, skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(), skillManager.dodgeSkill.skillDamage, skillManager.dodgeSkill.skillCooldown, skillManager.dodgeSkill.skillID);
    }

    /** Initialize the stat panel
    * @see Character.InitializeStatPanel
    */
    protected override void InitializeStatPanel()
    {
        // Add all buffs and debuffs here
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, 0f);
        GameplayUIManager.instance.UpdateStatPanel(StatName.CriticalChance, currentStats.critChance);
        GameplayUIManager.instance.UpdateStatPanel(StatName.AttackSpeed, SaveStateManager.instance.LoadBuffInfo(StatName.AttackSpeed));
        GameplayUIManager.instance.UpdateStatPanel(StatName.SkillDamage, SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
        GameplayUIManager.instance.UpdateStatPanel(StatName.SkillCooldown, SaveStateManager.instance.LoadBuffInfo(StatName.SkillCooldown));
        GameplayUIManager.instance.UpdateStatPanel(StatName.MovementSpeed, SaveStateManager.instance.LoadBuffInfo(StatName.MovementSpeed));
        GameplayUIManager.instance.UpdateStatPanel(StatName.DashCooldown, SaveStateManager.instance.LoadBuffInfo(StatName.DashCooldown));
        GameplayUIManager.instance.UpdateStatPanel(StatName.MagnetRadius, SaveStateManager.instance.LoadBuffInfo(StatName.MagnetRadius));
        GameplayUIManager.instance.UpdateStatPanel(StatName.ExperienceGain, SaveStateManager.instance.LoadBuffInfo(StatName.ExperienceGain));
        GameplayUIManager.instance.UpdateStatPanel(StatName.GoldGain, SaveStateManager.instance.LoadBuffInfo(StatName.GoldGain));
        GameplayUIManager.instance.UpdateStatPanel(StatName.MaterialDropChance, SaveStateManager.instance.LoadBuffInfo(StatName.MaterialDropChance));
        GameplayUIManager.instance.UpdateStatPanel(StatName.BlockChance, currentStats.blockChance);
        GameplayUIManager.instance.UpdateStatPanel(StatName.ReviveCount, currentStats.reviveCount);
        GameplayUIManager.instance.UpdateStatPanel(StatName.DebuffResistance, SaveStateManager.instance.LoadBuffInfo(StatName.DebuffResistance));
    }

    /** Call functions that should be executed after scene is loaded.
    */
    private void Update()
    {
        if (!isInitialized)
            return;

        // The timed invulnerability and boost checks run before the legendary durability drain
        // each frame.
        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();

        ProcessAfterLevelUpInvulnerability();
        ProcessHeroicInvulneravility();
        ProcessLegendaryAxeInvulnerability();
        ProcessMotivationalBoost();
        hurtManager.ProcessInvulnerability();

        if (isLegendaryWeaponEquipped)
        {
            ProcessLegendaryWeaponDurabilityLoss();
        }

        // With the special skill on auto, it is attempted every frame. UseSpecialSkill's own
        // guards and cooldown limit how often it actually runs.
        if (skillManager.IsSpecialSkillAuto())
        {
            UseSpecialSkill();
        }
    }

    /** Call movement functions that should be executed regardless of frame rate.
    */
    private void FixedUpdate()
    {
        if (!isInitialized)
            return;

        characterMovement.Move();
    }

    /** Decrease remaining time the invulnerability status lasts
    * @see Character.ProcessAfterEventInvulnerability
    */
    public virtual void ProcessHeroicInvulneravility()
    {
        if (isHeroicInvulnerabilityActive)
        {
            heroicInvulnerabilityElapsedTime += Time.deltaTime;

            // The check uses a strict greater-than, so the effect ends on the first frame after
            // the duration is exceeded. The timer is then reset for the next use.
            if (heroicInvulnerabilityElapsedTime > heroicInvulnerabilityDuration)
            {
                heroicInvulnerabilityElapsedTime = 0f;
                isHeroicInvulnerabilityActive = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }

    /** Decrease remaining time the invulnerability status lasts
    * @see Character.ProcessAfterEventInvulnerability
    */
    public virtual void ProcessLegendaryAxeInvulnerability()
    {
        if (isLegendaryAxeInvulnerabilityActive)
        {
            legendaryAxeInvulnerabilityElapsedTime += Time.deltaTime;

            if (legendaryAxeInvulnerabilityElapsedTime > legendaryAxeInvulnerabilityDuration)
            {
                legendaryAxeInvulnerabilityElapsedTime = 0f;
                isLegendaryAxeInvulnerabilityActive = false;
                // Clearing isInvulnerable here also ends any other invulnerability that set the
                // same flag.
                characterStatus.isInvulnerable = false;

                // Remove status effect UI if still in effect
                statusEffectManager.RemoveStatusEffect("Invulnerability");
            }
        }
    }

    /** Decrease the durability of the equipped weapon over time, removing it when it breaks
    */
    public virtual void ProcessLegendaryWeaponDurabilityLoss()
    {
        if (HasWeaponEquipped() && !characterStatus.isInSpecialAnimation)
        {
            legendaryWeaponDurabilityElapsedTime += Time.deltaTime;
            // A legendary weapon loses 1 durability for each full spend interval. The timer pauses
            // during special animations.
            if (legendaryWeaponDurabilityElapsedTime > GetCurrentWeapon().GetDurabilitySpendInterval())
            {
                legendaryWeaponDurabilityElapsedTime = 0f;
                DecreaseWeaponDurability(1);

                // Weapon Broke
                if (GetCurrentWeapon().GetWeaponDurability() <= 0)
                {
                    RemoveWeapon(true);
                }
            }
        }
    }

    /** Motivational Boost logic (increases chance to upgrade weapons)
    */
    public void ProcessMotivationalBoost()
    {
        if (isMotivationalBoostActive)
        {
            motivationalBoostTimer += Time.deltaTime;
            // When the boost ends, the upgrade chance is recomputed so the UI drops the +0.1.
            if (motivationalBoostTimer > motivationalBoostDuration)
            {
                motivationalBoostTimer = 0f;
                isMotivationalBoostActive = false;
                UpdateUpgradeChance();
            }
        }
    }

    /** Knockback does not affect the Blacksmith when immobilized 
    */
    protected override void ApplyKnockback(Vector3 damageOriginPosition, float knockbackStrength)
    {
        // While the player is rooted, as during a forge, repair or Claymore attack, hits do not
        // push the player.
        if (!characterStatus.isImmobilized)
            base.ApplyKnockback(damageOriginPosition, knockbackStrength);
    }

    #region UI BINDINGS
    /** Check UI inputs.
    * @see Character.OnGoBackUI
    */
    public override void OnGoBackUI(InputAction.CallbackContext context)
    {
        if (isForgingUIActive)
        {
            // While the forging UI is open, the three UI buttons choose a weapon type, but only on
            // gamepad. Otherwise they keep their normal menu role.
            if (characterStatus.isBeingControlledByGamepad && context.performed)
            {
                // Gamepad Claymore Selected
                forgingSpecialUI.DefineWeaponType((int)ForgeableWeaponType.Claymore);
            }
        }
        else
        {
            GameplayUIManager.instance.OnGoBack(context);
        }
    }

    /** Check UI inputs.
    * @see Character.OnSpecialActionUI
    */
    public override void OnSpecialActionUI(InputAction.CallbackContext context)
    {
        if (isForgingUIActive)
        {
            if (characterStatus.isBeingControlledByGamepad && context.performed)
            {
                // Gamepad Spear Selected
                forgingSpecialUI.DefineWeaponType((int)ForgeableWeaponType.Spear);
            }
        }
        else
        {
            GameplayUIManager.instance.OnSpecialAction(context);
        }
    }

    /** Check UI inputs.
    * @see Character.OnSwapMenuUI
    */
    public override void OnSwapMenuUI(InputAction.CallbackContext context)
    {
        if (isForgingUIActive)
        {
            if (characterStatus.isBeingControlledByGamepad && context.performed)
            {
                // Gamepad Dual Axes Selected
                forgingSpecialUI.DefineWeaponType((int)ForgeableWeaponType.DualAxes);
            }
        }
        else
        {
            GameplayUIManager.instance.OnSwapMenu(context);
        }
    }
    #endregion

    /** Called by any enemy attack and is used to check if the Character has been hit by an enemy.
    * @see Character.DoDamageToCharacter
    */
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Heroic and Legendary Axe invulnerability are checked before everything else, so a hit
        // during them never removes a Shield and never rolls a block.
        if (isHeroicInvulnerabilityActive || isLegendaryAxeInvulnerabilityActive)
            return;

        // Check if Player CAN receive damage in the current condition
        if (characterStatus.isDead || characterStatus.isHurt || characterStatus.isDashing || isInGobMode || characterStatus.isInvulnerable || characterJustLeveledUp || characterMovement.isInvulnerableAfterDash)
            return;

        // Check if player has shield status
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");

            // Apply Knockback
            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        // Check Block (needs to be done with a separate random)
        bool isBlocked = false;
        if (currentStats.blockChance > 0f)
        {
            // The block uses its own roll. With blockChance 0.25, about one hit in four is
            // blocked, with knockback but no health loss.
            isBlocked = Random.Range(0f, 1f) < currentStats.blockChance;
        }

        // Player Successfully Blocked the attack
        if (isBlocked)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();

            // Increase Stage Stats
            StageStatsManager.instance.IncreaseTimesBlocked(1);

            // SFX
            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");

            // Apply Knockback
            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            return;
        }

        // Player didn't block the attack
        healthManager.DecreaseHealth(amount);
        // The durability regen and the hurt buffs below only run when the player survives the hit.
        // A lethal hit goes straight to ProcessDeath.
        if (healthManager.GetCurrentHealth() > 0)
        {
            
            FoodSystemManager.instance.ReactToPlayerHurt();
            ElixirSystemManager.instance.ReactToPlayerHurt();

            // SFX
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            // Apply Knockback
            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;

            // Apply hurt vignette
            hurtManager.ApplyVignetteEffect();

            // Replenish weapon durability with SHOX Workshop Passive
            if (HasWeaponEquipped())
            {
                ForgeableWeapon weapon = GetCurrentWeapon();
                // Legendary weapons are left out of the durability regen, because their durability
                // is drained over time in ProcessLegendaryWeaponDurabilityLoss.
                if (regenerativeImpactDurabilityRegen > 0 && !weapon.IsLegendaryWeapon())
                {
                    weapon.IncreaseWeaponDurability(regenerativeImpactDurabilityRegen);
                    durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
                }

                // Hurt passive effects
                switch (weapon.weaponType)
                {
                    case ForgeableWeaponType.DualAxes:
                        if (preciseAnswerLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(preciseAnswerBuff);
                        }
                        break;

                    case ForgeableWeaponType.Spear:
                        if (impactfulCounterLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(impactfulCounterBuff);
                        }
                        break;

                    case ForgeableWeaponType.Claymore:
                        if (quickResponseLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(quickResponceBuff);
                        }
                        break;

                }
            }
        }
        else
        {
            // SFX
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            ProcessDeath();
        }
    }

    /** Method that does damage to player without being able to block it.
    * @see Character.DoUnavoidableDamage
    */
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Unlike DoDamageToCharacter, this path ignores dashing, invulnerability, post-level-up
        // and post-dash protection, and it has no block roll. Only a Shield can stop it.
        if (characterStatus.isDead || characterStatus.isHurt || isInGobMode)
            return;

        // Check if player has shield status
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");

            // Apply Knockback
            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        // Player didn't block the attack
        healthManager.DecreaseHealth(amount);
        if (healthManager.GetCurrentHealth() > 0)
        {
            FoodSystemManager.instance.ReactToPlayerHurt();
            ElixirSystemManager.instance.ReactToPlayerHurt();

            // SFX
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            // Apply Knockback
            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;

            // Apply hurt vignette
            hurtManager.ApplyVignetteEffect();

            // Replenish weapon durability with SHOX Workshop Passive
            if (HasWeaponEquipped())
            {
                ForgeableWeapon weapon = GetCurrentWeapon();
                if (regenerativeImpactDurabilityRegen > 0 && !weapon.IsLegendaryWeapon())
                {
                    weapon.IncreaseWeaponDurability(regenerativeImpactDurabilityRegen);
                    durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
                }

                // Hurt passive effects
                switch (weapon.weaponType)
                {
                    case ForgeableWeaponType.DualAxes:
                        if (preciseAnswerLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(preciseAnswerBuff);
                        }
                        break;

                    case ForgeableWeaponType.Spear:
                        if (impactfulCounterLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(impactfulCounterBuff);
                        }
                        break;

                    case ForgeableWeaponType.Claymore:
                        if (quickResponseLearned)
                        {
                            statusEffectManager.ApplyStatusEffect(quickResponceBuff);
                        }
                        break;

                }
            }
        }
        else
        {
            // SFX
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            ProcessDeath();
        }
    }

    /** The player will dash towards the facing direction or the input axis direction if walking.
    * For the Hanvilton, the dash cancels the special command if in process.
    * @see Character.OnDash
    */
    public override void OnDash(InputAction.CallbackContext context)
    {
        // Dashing is blocked while the forging UI is open. The player must first choose a weapon
        // type, which switches the action map back to "Player".
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing && !isForgingUIActive)
        {
            // Cancel any ongoing special command and stress test skill
            if (isUsingSpecialCommand)
            {
                isUsingSpecialCommand = false;
                isForgingWeapon = false;
                characterStatus.isInSpecialAnimation = false;
                characterStatus.isImmobilized = false;
                animator.speed = 1f;
            }

            if (isUpgradingWeapon)
            {
                isUpgradingWeapon = false;
                characterStatus.isInSpecialAnimation = false;
                characterStatus.isImmobilized = false;
            }

            if (currentStressTestSkill != null)
            {
                currentStressTestSkill.ResetSkillCharge();
            }

            if (currentSkillBeingCharged != null)
            {
                ReleasedSkillCharge();
            }

            if (isPerformingDualAxesStressTest)
            {
                dualAxesStressTest.FinishAttack();
                FinishDualAxesStressTest();
            }

            if (isPerformingSpearStressTest)
            {
                spearStressTestSpawner.FinishAttack();
                FinishSpearStressTest();
            }

            // Finished after stopping the current ongoing special skill
            if (characterStatus.isInSpecialAnimation)
                return;

            // Sharpening Advance SHOX WORKSHOP effect - Replenish weapon durability
            if (HasWeaponEquipped())
            {
                ForgeableWeapon weapon = GetCurrentWeapon();
                // Each dash with a non-legendary weapon restores sharpeningAdvanceDurabilityRegen
                // durability. It stays zero until SetSharpeningAdvanceDurabilityRegen is called.
                if (sharpeningAdvanceDurabilityRegen > 0 && !weapon.IsLegendaryWeapon())
                {
                    weapon.IncreaseWeaponDurability(sharpeningAdvanceDurabilityRegen);
                    durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
                }

                // Motivational Boost SHOX WORKSHOP effect
                if (motivationalBoostDuration > 0f)
                {
                    // Dashing restarts the Motivational Boost timer, so dashing again before it
                    // runs out extends the +0.1 upgrade chance.
                    isMotivationalBoostActive = true;
                    motivationalBoostTimer = 0;

                    UpdateUpgradeChance();
                }

                // SPEAR WEAPON EFFECT (IF MASTERY IS RIGHT)
                if (weapon.weaponType == ForgeableWeaponType.Spear)
                {
                    // At Spear mastery 3 or above, the dash becomes a damaging special dodge. Its
                    // crit chance is the player's crit plus the spear's own bonus.
                    if (spearMasteryLevel >= 3)
                    {
                        Spear currentSpear = blacksmithCharacterAttack.currentWeapon as Spear;
                        spearDashCollider.SetAttributes(currentSpear.weaponDamage, 0f, currentStats.critChance + currentSpear.GetCritChanceBonus(), true);
                        characterMovement.PerformSpecialDodge("SpearDash");
                    }
                    else
                    {
                        characterMovement.PerformDash();
                    }
                }
                else
                {
                    characterMovement.PerformDash();
                }
            }
            else
            {
                // Perform regular dodge
                characterMovement.PerformDash();
            }
        }
    }

    /** Hanvilton's Special Skill: "Fix It - Use Your Weapon" or "Fix It - Forge New Weapon" (if not weapon is equipped)
    * @see Character.OnSpecialSkill
    */
    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        // While the special skill is on auto, Update casts it instead, so the button press alone
        // does not cast it a second time.
        base.OnSpecialSkill(context);
        if (!skillManager.IsSpecialSkillAuto())
        UseSpecialSkill();
    }

    /** Blacksmith specific function.
    * @see UseSpecialSkill
    * @see Character.UseSpecialSkill
    */
    public override void UseSpecialSkill()
    {
        // Check if player CAN use skill
        // Player can still use the skill while charging something
        if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused)
            return;

        // Check cooldown
        if (specialSkill.isInCooldown)
            return;

        // Check if Player has Legendary weapon equipped
        if (HasWeaponEquipped() && GetCurrentWeapon().IsLegendaryWeapon())
            return;

        // The player cannot interact with the environment or do other things while attacking
        isUsingSpecialCommand = true;
        // The player is frozen and velocity is zeroed for the repair or forge animation.
        // SpecialSkillAnimationFinished clears these flags, or OnDash clears them if the cast is
        // cancelled.
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        rigidBody.velocity = Vector2.zero;

        // Change animation speed
        animator.speed = specialSkill.GetAnimationSpeed();

        // Player had weapon equipped so try to repair it
        if (HasWeaponEquipped())
        {
            animator.Play("Repair");
            specialSkill.RepairWeapon();
        }
        else
        {
            // Start Forging animation
            isLegendaryWeaponEquipped = false;
            isForgingWeapon = true;
            isForgingUIActive = true;
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Anvil_Weapon_Select");
            forgingSpecialUI.gameObject.SetActive(true);
            // Forging moves input to the UI map, so the gamepad buttons pick a weapon type.
            // DefineWeaponToForge switches back to "Player".
            playerInput.SwitchCurrentActionMap("UI");
            forgingSpecialUI.InitializeForging();
            animator.Play("Forge");

            specialSkill.ForgeWeapon();
        }
    }

    /** Reset to default animation speed, and the flag for the Special skill animation.
        * Also for the Dash and SFX.
        * Call when the Special Command animation has finished.
        */
    private void SpecialSkillAnimationFinished()
    {
        // Change animation speed
        animator.speed = 1f;

        // Cast the general StageStatsManager to its blacksmith Version
        BlacksmithStageStatsManager stageStats = StageStatsManager.instance as BlacksmithStageStatsManager;
        
        // This is called at the end of the Repair or Forge animation. weaponTypeToForge is the
        // type chosen earlier through DefineWeaponToForge.
        if (isForgingWeapon)
        {
            switch (weaponTypeToForge)
            {
                case ForgeableWeaponType.DualAxes:
                    stageStats.IncreaseAmountOfAxesForged(1);
                    blacksmithCharacterAttack.EquipWeapon(Instantiate(specialSkill.dualAxesWeapon), true);
                    break;

                case ForgeableWeaponType.Spear:
                    stageStats.IncreaseAmountOfSpearsForged(1);
                    blacksmithCharacterAttack.EquipWeapon(Instantiate(specialSkill.spearWeapon), true);
                    break;

                case ForgeableWeaponType.Claymore:
                    stageStats.IncreaseAmountOfClaymoresForged(1);

                    blacksmithCharacterAttack.EquipWeapon(Instantiate(specialSkill.claymoreWeapon), true);
                    break;
            }

            // Since a new weapon was made, update the chance to upgrade it based on the SHOX Workshop
            if (learnedUpgradeWeapon)
            {
                UpdateUpgradeChance();
            }

            specialSkill.FinishedForgingWeapon();
        }
        else
        {
            specialSkill.FinishedRepairingWeapon();
        }

        animator.SetFloat("IsLegendaryWeapon", 0f);
        // Update Weapon Durability UI
        durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());

        isUsingSpecialCommand = false;
        isForgingWeapon = false;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        characterStatus.isUsingSkill = false;    
    }

    /** Define the type of weapon we'll forge 
    */
    public void DefineWeaponToForge(ForgeableWeaponType type)
    {
        // Choosing a type closes the UI state and returns input to gameplay. The forge animation
        // itself is still running.
        weaponTypeToForge = type;
        isForgingUIActive = false;
        playerInput.SwitchCurrentActionMap("Player");
    }

    /** Check if the player has a Forged Weapon Equipped
    * @see BlacksmithCharacterAttack.HasWeaponEquipped
    */
    public bool HasWeaponEquipped()
    {
        return blacksmithCharacterAttack.HasWeaponEquipped();
    }

    /** Reduce the weapon's durability 
     * Only receives weapons when the ForgedWeapon is equipped, but since logic is unnacessary, it doesnt need an extra check
    * @see BlacksmithCharacterAttack.DecreaseWeaponDurability
    */
    public void DecreaseWeaponDurability(int amount, bool isFromSkill = false)
    {
        if (isFromSkill)
        {
            //  By Combat Expertise effect
            if (Random.Range(0f, 1f) > chanceToNotUseDurability)
            {
                blacksmithCharacterAttack.DecreaseWeaponDurability(amount);
            }
        }
        else
        {
            blacksmithCharacterAttack.DecreaseWeaponDurability(amount);
        }

        // This reads the current weapon without a null check, so it expects a weapon to be
        // equipped.
        durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
    }

    /** Increase durability of the current weapon. Used for the BetterGrip skill */
    public void IncreaseWeaponDurability(int amount)
    {
        blacksmithCharacterAttack.IncreaseWeaponDurability(amount);
        durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
    }

    /** Get the forged weapon currently equipped 
    * Only receives weapons when the ForgedWeapon is equipped, but since logic is unnacessary, it doesnt need an extra check
    * @see BlacksmithCharacterAttack.GetCurrentWeapon
    */
    public ForgeableWeapon GetCurrentWeapon()
    {
        // GetCurrentWeapon returns null when nothing is equipped, and also when the equipped
        // weapon is not a ForgeableWeapon, because of the "as" cast.
        Weapon weapon = blacksmithCharacterAttack.GetCurrentWeapon();

        if (weapon != null)
            return weapon as ForgeableWeapon;
        else
            return null;
    }

    /** Remove Forged weapon, updates the weapon crosshair and the damage by removing the weapon's bonus. */
    public void RemoveWeapon(bool spawnBreakEffect)
    {
        HideLegendaryAxeIndicator();
        durabilityUI.ResetUI();
        // Sharpness is cleared before the weapon is removed, so the crit bonus it granted is taken
        // off the stats.
        RemoveSharpness();

        if (currentStressTestSkill != null)
            currentStressTestSkill.ResetSkillCharge();

        blacksmithCharacterAttack.RemoveWeapon(spawnBreakEffect);
        // This runs after the removal, so the UI shows "0%" because no weapon remains.
        UpdateUpgradeChance();
        isLegendaryWeaponEquipped = false;
    }

    /** Function call by Weapon Broke animation to reset UI */
    public void WeaponBreak()
    {
        // This mirrors RemoveWeapon's cleanup for the break animation, but it does not unequip the
        // weapon here.
        if (currentStressTestSkill != null)
            currentStressTestSkill.ResetSkillCharge();

        HideLegendaryAxeIndicator();
        durabilityUI.ResetUI();
        RemoveSharpness();
        isLegendaryWeaponEquipped = false;
    }

    /** Try to upgrade the weapon's stats */
    public void InitializeWeaponUpgrade(int weaponUpgradeSkillLevel, float weaponUpgradeBaseChance, float upgradeDamageBonus, float chanceToUpgradeMoreThanOneLevel)
    {
        // These values are stored for CheckUpgradeWeapon, which the upgrade animation is expected
        // to trigger.
        currentWeaponUpgradeLevel = weaponUpgradeSkillLevel;
        currentWeaponUpgradeBaseChance = weaponUpgradeBaseChance;
        currentUpgradeDamageBonus = upgradeDamageBonus;
        currentChanceToUpgradeMoreThanOneLevel = chanceToUpgradeMoreThanOneLevel;
        
        animator.Play("UpgradeWeapon");
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        rigidBody.velocity = Vector2.zero;
        isUpgradingWeapon = true;
    }

    /** Spawn a Shockwave effect with half of the weapon's damage.
    * Triggered by an animation event.
    */
    public void SpawnForgingShockwave()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Anvil_Hit");

        if (isForgingShockwaveActive)
        {
            GameObject forgeingShockwave = Instantiate(forgeShockwavePrefab, transform.position, Quaternion.identity);
            BurstAttack burstAttribute = forgeingShockwave.GetComponent<BurstAttack>();

            if (isForgingWeapon)
            {
                switch (weaponTypeToForge)
                {
                    case ForgeableWeaponType.DualAxes:
                        // The shockwave uses half the damage of the weapon being forged, taken
                        // from the template asset because the new weapon is not equipped yet.
                        burstAttribute.DefineParameters(specialSkill.dualAxesWeapon.weaponDamage / 2, 2f, currentStats.critChance);

                        break;

                    case ForgeableWeaponType.Spear:
                        burstAttribute.DefineParameters(specialSkill.spearWeapon.weaponDamage / 2, 2f, currentStats.critChance);

                        break;

                    case ForgeableWeaponType.Claymore:
                        burstAttribute.DefineParameters(specialSkill.claymoreWeapon.weaponDamage / 2, 2f, currentStats.critChance);

                        break;
                }
            }
            else
            {
                // When repairing, the shockwave uses half of the equipped weapon's damage.
                burstAttribute.DefineParameters(blacksmithCharacterAttack.currentWeapon.weaponDamage / 2, 2f, currentStats.critChance);
            }
        }
    }

    /** Spawn a Burst effect with the current weapon's damage.
    * Triggered by an animation event.
    */
    public void SpawnForgeBurst()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Weapon_Upgrade");
        if (isForgingBurstActive)
        {
            GameObject forgingBurst = Instantiate(forgeBurstPrefab, transform.position, Quaternion.identity);
            BurstAttack burstAttribute = forgingBurst.GetComponent<BurstAttack>();

            // The burst uses the equipped weapon's full damage, so it needs a weapon to be
            // equipped.
            burstAttribute.DefineParameters(blacksmithCharacterAttack.currentWeapon.weaponDamage, 2f, currentStats.critChance);
        }
    }

    /** Player learned the ability to try and upgrade weapons
    * @see Blacksmith.UpdateUpgradeChance
    */
    public void HasLearnedUpgradeWeapon()
    {
        learnedUpgradeWeapon = true;
    }

    /** Toggle UI that shows the chance that a player has to upgrade a weapon */
    public void ToggleUpgradeChanceText(bool isActive)
    {
        durabilityUI.ToggleUpgradeChance(isActive);
    }

    /** Set base chance to upgrade weapons */
    public void SetBaseUpgradeChance(float baseChance)
    {
        currentWeaponUpgradeBaseChance = baseChance;
    }

    /** Update upgrade chance UI whenever a weapon is added or removed*/
    public void UpdateUpgradeChance()
    {
        ForgeableWeapon currentWeapon = GetCurrentWeapon();

        // Check
        if (currentWeapon != null)
        {
            // Get base weapon
            float upgradeChance = currentWeaponUpgradeBaseChance;

            // Add Annealing bonus
            if (IsAnnealingActive)
                upgradeChance += currentAnnealingBonus;

            // Add MOTIVATIONAL boost
            if (isMotivationalBoostActive)
                upgradeChance += 0.1f;

            // Remove chance based on current weapon upgrade level (5% per level)
            float weaponUpgradeLevelPenalty = currentWeapon.GetCurrentUpgradeLevel() * 0.05f;
            // Example: base 0.8, Annealing 0.1, Motivational 0.1, upgrade level 3 gives 0.8 + 0.1
            // + 0.1 - 0.15 = 0.85, shown as "85.0%".
            upgradeChance -= weaponUpgradeLevelPenalty;

            // Only the upper bound is clamped. A high upgrade level can bring the displayed value
            // below zero.
            if (upgradeChance > 1f)
                upgradeChance = 1f;

            // Convert floatChance to string
            string chanceAsString = $"{(upgradeChance * 100f).ToString("F1")}%";

            durabilityUI.UpdateUpgradeChance(chanceAsString);
        }
        else
        {
            durabilityUI.UpdateUpgradeChance("0%");
        }
    }

    /** Check to see if the weapon will be upgraded 
    * The chance of upgrading is based on the level of the weapon upgrade skill and the Crafting Handbook's effect
    */
    public void CheckUpgradeWeapon()
    {
        // Get base weapon
        float upgradeChance = currentWeaponUpgradeBaseChance;
        // This cast assumes the active StageStatsManager is the blacksmith version. With any other
        // version, stageStats is null.
        BlacksmithStageStatsManager stageStats = StageStatsManager.instance as BlacksmithStageStatsManager;

        // Add Annealing bonus - This bonus will be taken off after the first upgrade attempt
        if (IsAnnealingActive)
            upgradeChance += currentAnnealingBonus;

        // Add MOTIVATIONAL boost
        if (isMotivationalBoostActive)
            upgradeChance += 0.1f;

        // Weapon upgrade SUCCEED
        if (blacksmithCharacterAttack.TryToUpgradeWeapon(currentWeaponUpgradeLevel, upgradeChance, currentUpgradeDamageBonus, currentChanceToUpgradeMoreThanOneLevel))
        {
            durabilityUI.UpdateUpgradeLevel(GetCurrentWeapon().GetCurrentUpgradeLevel());
            stageStats.SetHighestUpgradeLevel(GetCurrentWeapon().GetCurrentUpgradeLevel());
        }

        // Weapon Upgrade Failed!
        else
        {
            // A failed upgrade breaks the weapon with its effect, counts it as broken, and
            // releases the player from the upgrade animation right away.
            RemoveWeapon(true);
            stageStats.IncreaseAmountOfWeaponsBroken();
            UpgradeWeaponFinished();
        }

        // When Annealing is on and the player had tried to upgrade a weapon, the chance will be taken off afterwards
        statusEffectManager.RemoveStatusEffect("AnnealingSand");

        // After adding bonus, update UI
        UpdateUpgradeChance();

        isUpgradingWeapon = false;
    }

    /** Apply bonus from SMITH basic skill that increases the Weapon Damage when a Forged Weapon is being used.
    * @see BlacksmithCharacterAttack.ApplyForgingBonus
    */
    public void ApplyForgingBonus(float damageMultiplier)
    {
        blacksmithCharacterAttack.ApplyForgingBonus(damageMultiplier);
    }

    /** Apply Sharpness bonus */
    public void ApplySharpnessBonus(int _maxSharpnessLevel, int maxHits, float critBonusPerLevel)
    {
        animator.Play("SharpenWeapon", 0, 0f);

        // Every sharpening refills the hit counter to the maximum, even when the level cannot rise
        // any further.
        maxSharpnessHits = maxHits;
        sharpnessHitsLeft = maxSharpnessHits;
        maxSharpnessLevel = _maxSharpnessLevel;
        durabilityUI.UpdateSharpeningFill((float)sharpnessHitsLeft / (float)maxSharpnessHits);

        // Already applied
        if (isSharpnessApllied)
        {
            // Below the maximum level, each sharpening adds one level and critBonusPerLevel more
            // crit. At the maximum, it only refreshes the hits and plays the sound for the current
            // level.
            if (currentSharpnessLevel < maxSharpnessLevel)
            {
                currentSharpnessLevel++;
                if (currentSharpnessLevel == 2)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL2");
                }
                else if (currentSharpnessLevel == 3)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL3");
                }
                durabilityUI.UpdateSharpeningLevel(currentSharpnessLevel);
                IncreaseStatus(StatName.CriticalChance, critBonusPerLevel, true);
                // The crit bonus is tracked as a running total so RemoveSharpness can take off
                // exactly what was added. For example, three levels at 0.05 each gives 0.15.
                currentSharpnessCritBonus += critBonusPerLevel;
            }
            else
            {
                if (currentSharpnessLevel == 1)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL1");
                }
                else if (currentSharpnessLevel == 2)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL2");
                }
                else if (currentSharpnessLevel == 3)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL3");
                }
            }
        }
        // First time apply
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sharpen_Weapon_LVL1");

            isSharpnessApllied = true;
            // The first application sets the total to one level's bonus and starts at level 1.
            currentSharpnessCritBonus = critBonusPerLevel;
            currentSharpnessLevel = 1;
            IncreaseStatus(StatName.CriticalChance, critBonusPerLevel, true);
        }
    }

    /** Get the current level of sharpness applied to the current Forged Weapon */
    public int GetCurrentSharpnessLevel()
    {
        if (isSharpnessApllied)
            return currentSharpnessLevel;
        else
            return 0;
    }

    /** Decrease the hits left that the Sharpness Bonus lasts. If no hits are left, remove bonus */
    public void DecreaseSharpness(int amount)
    {
        if (isSharpnessApllied)
        {
            sharpnessHitsLeft -= amount;
            // The fill is the fraction of hits left. For example, 3 hits spent out of 10 gives
            // 0.7.
            durabilityUI.UpdateSharpeningFill((float)sharpnessHitsLeft / (float)maxSharpnessHits);
            if (sharpnessHitsLeft <= 0)
            {
                RemoveSharpness();
            }
        }
    }

    /** Remove weapon sharpening bonus */
    public void RemoveSharpness()
    {
        isSharpnessApllied = false;
        // Calling this when no sharpness is active subtracts 0, because the bonus total was
        // already reset.
        DecreaseStatus(StatName.CriticalChance, currentSharpnessCritBonus);
        currentSharpnessCritBonus = 0f;
        durabilityUI.UpdateSharpeningFill(0f);
        // The level display goes back to 1, its starting value, rather than 0.
        durabilityUI.UpdateSharpeningLevel(1);
    }

    /** Function call by Sharpen animatio to reset IsUsingSkill flag */
    public void SharpenningAnimationFinished()
    {
        characterStatus.isUsingSkill = false;
    }

    /** Starts charging the sTress test skill */
    public void PrepareForStressTestSkill(CharacterSkill skill, float _chargingMovSpeedDebuff)
    {
        // The isCharging guard applies the movement debuff only once per charge. The release and
        // each Initiate... method give it back.
        if (!isCharging)
        {
            isCharging = true;
            chargingMovSpeedDebuff = _chargingMovSpeedDebuff;
            currentStressTestSkill = skill;
            DecreaseStatus(StatName.MovementSpeed, chargingMovSpeedDebuff);
            animator.SetFloat("isCharging", 1f);
        }
    }

    /** Released the skill and cancel the charging process */
    public void ReleasedStressTestCharge()
    {
        if (isCharging)
        {
            isCharging = false;
            // This gives back the same amount taken in PrepareForStressTestSkill, stored in
            // chargingMovSpeedDebuff.
            IncreaseStatus(StatName.MovementSpeed, chargingMovSpeedDebuff, false);
            currentStressTestSkill = null;
            characterStatus.isUsingSkill = false;
            animator.SetFloat("isCharging", 0f);
        }
    }

    /** Starts the Dual Axes Stress Test */
    public void InitiateDualAxesStressTest(float animationSpeed, DualAxesStressTest stressTestAttack)
    {
        dualAxesStressTest = stressTestAttack;
        currentStressTestSkill = null;
        animator.SetFloat("isCharging", 0f);
        isCharging = false;
        // The charging debuff is returned here because the release path in
        // ReleasedStressTestCharge is not used when the attack starts.
        IncreaseStatus(StatName.MovementSpeed, chargingMovSpeedDebuff, false);
        characterStatus.isInSpecialAnimation = true;
        animator.Play("ChargedAttack");
        animator.speed = animationSpeed;
        isPerformingDualAxesStressTest = true;
    }

    /** Called when a Stress Test has the release remains untouched */
    public void FinishDualAxesStressTest()
    {
        dualAxesStressTest = null;
        // Finishing a Stress Test costs 25 durability. Because it is a skill cost, Combat
        // Expertise may waive it.
        DecreaseWeaponDurability(25, true);
        blacksmithCharacterAttack.FinishAttackAnimation();
        characterStatus.isUsingSkill = false;
        characterStatus.isInSpecialAnimation = false;
        animator.speed = 1f;
        isPerformingDualAxesStressTest = false;
    }

    /** Starts the Spear Stress Test */
    public void InitiateSpearStressTest(SpearStressTestSpawner stressTestAttack)
    {
        spearStressTestSpawner = stressTestAttack;
        currentStressTestSkill = null;
        animator.SetFloat("isCharging", 0f);
        isCharging = false;
        IncreaseStatus(StatName.MovementSpeed, chargingMovSpeedDebuff, false);
        characterStatus.isInSpecialAnimation = true;
        animator.Play("ChargedAttack");
        isPerformingSpearStressTest = true;
    }

    /** Finishes the Spear Stress Test */
    public void FinishSpearStressTest()
    {
        spearStressTestSpawner = null;
        DecreaseWeaponDurability(25, true);
        blacksmithCharacterAttack.FinishAttackAnimation();
        characterStatus.isUsingSkill = false;
        characterStatus.isInSpecialAnimation = false;
        isPerformingSpearStressTest = false;
    }

    /** Starts the Claymore Stress Test */
    public void InitiateClaymoreStressTest(int damage, float knockback)
    {
        currentStressTestSkill = null;
        animator.SetFloat("isCharging", 0f);
        // Only the Claymore version stops the loop sound and roots the player in place.
        soundEffectsManager.StopLoopSound();
        isCharging = false;

        IncreaseStatus(StatName.MovementSpeed, chargingMovSpeedDebuff, false);
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        rigidBody.velocity = Vector2.zero;
        animator.Play("ChargedAttack");
        claymoreStressTestCollider.SetAttributes(damage, knockback, currentStats.critChance, true);
    }

    /** Called when a Stress Test has the release remains untouched */
    private void FinishClaymoreStressTest()
    {
        DecreaseWeaponDurability(25, true);
        characterStatus.isUsingSkill = false;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        blacksmithCharacterAttack.FinishAttackAnimation();
    }

    /** Set the spawner that will be used for the Dual Axes Heroic Technique */
    public void DefineDualAxeHeroicSpawner(DualAxesHeroicSpawner spawner)
    {
        // Only one heroic axe spawner exists at a time. A new one destroys the previous one and is
        // parented to the player.
        if (currentHeroicAxeSpawner != null)
        {
            Destroy(currentHeroicAxeSpawner.gameObject);
        }

        currentHeroicAxeSpawner = spawner;
        currentHeroicAxeSpawner.transform.parent = this.transform;
        currentHeroicAxeSpawner.transform.localScale = currentHeroicAxeSpawner.transform.localScale;
    }

    /** Starts the Claymore Heroic Technique*/
    public void InitiateClaymoreHeroicTechnique(int damage, float knockback, bool _isThirdWaveUnlocked, bool _shouldCauseStun, float healChance, bool _shouldBeInvulnerable, float _invulnerabilityDuration)
    {
        isHeroicThirdWaveActive = _isThirdWaveUnlocked;
        claymoreHeroicCollider.DefineParameters(damage, knockback, currentStats.critChance, healChance, _shouldCauseStun);

        // Heroic invulnerability starts here. ProcessHeroicInvulneravility ends it once the
        // duration passes.
        if (_shouldBeInvulnerable)
        {
            isHeroicInvulnerabilityActive = true;
            heroicInvulnerabilityDuration = _invulnerabilityDuration;
        }

        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        rigidBody.velocity = Vector2.zero;
        animator.Play("ClaymoreHeroStart");

        // The sound depends on two things: whether the third wave is unlocked, and whether a
        // legendary weapon is equipped.
        if (isHeroicThirdWaveActive)
        {
            if (isLegendaryWeaponEquipped)
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Claymore_Strong");
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Claymore_Strong");
            }
        }
        else
        {
            if (isLegendaryWeaponEquipped)
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Claymore");
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Claymore");
            }
        }
    }

    /** Claymore Heroic Technique Third Wave check */
    private void TryClaymoreHeroicThirdWave()
    {
        if (isHeroicThirdWaveActive)
        {
            animator.Play("ClaymoreHeroThirdWave");
        }
        else
        {
            animator.Play("ClaymoreHeroStop");
        }
    }

    /** Claymore Heroic Technique Finished */
    private void ClaymoreHeroFinished()
    {
        // The Heroic Technique costs 50 durability, twice a Stress Test. Combat Expertise may
        // still waive it.
        DecreaseWeaponDurability(50, true);
        blacksmithCharacterAttack.FinishAttackAnimation();
        characterStatus.isUsingSkill = false;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
    }

    /** Called the first hit from the Heroic finishes */
    public void InitialHeroicAttackFinished()
    {
        claymoreHeroicCollider.InitialAttackFinished();
    }

    /** Called when the weapon hits an eemy */
    public void IncreaseHeroicDamage()
    {
        claymoreHeroicCollider.IncreaseHeroicDamage();
    }

    /** Apply durability bonus */
    public void ApplyDurabilityBonus()
    {
        blacksmithCharacterAttack.ApplyDurabilityBonus();
    }

    /** Variables are reset after upgrading or trying to upgrade a weapon */
    public void UpgradeWeaponFinished()
    {
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        rigidBody.velocity = Vector2.zero;
    }

    #region ANVIL SKILLS

    /** Applies Annealing */
    public void ApplyAnnealing(float annealingBonus)
    {
        // The Annealing bonus is stored for both chance calculations. It stays active until
        // RemoveAnnealing or the next upgrade attempt.
        currentAnnealingBonus = annealingBonus;
        IsAnnealingActive = true;
        UpdateUpgradeChance();
        durabilityUI.UpdateAnnealingBuff(true);
    }

    /** Removes Annealing bonus from player */
    public void RemoveAnnealing()
    {
        IsAnnealingActive = false;
        durabilityUI.UpdateAnnealingBuff(false);
        UpdateUpgradeChance();
    }

    /** Increases the level of the master level of the DUAL AXES */
    public void IncreaseDualAxesMasteryLevel()
    {
        dualAxesMasteryLevel++;

        // Check and update weapon upgrade level
        ForgeableWeapon weapon = GetCurrentWeapon();
        if (weapon != null)
        {
            if (weapon.weaponType == ForgeableWeaponType.DualAxes)
            {
                // Gaining mastery in the equipped weapon's type also raises that weapon's level
                // immediately.
                weapon.IncreaseWeaponLevel();
            }
        }
    }

    /** Gets the Dual Axes' Mastery Level */
    public int GetDualAxesMasteryLevel()
    {
        return dualAxesMasteryLevel;
    }

    /** Increases the level of the master level of the SPEAR */
    public void IncreaseSpearMasteryLevel()
    {
        spearMasteryLevel++;

        // Check and update weapon upgrade level
        ForgeableWeapon weapon = GetCurrentWeapon();
        if (weapon != null)
        {
            if (weapon.weaponType == ForgeableWeaponType.Spear)
            {
                weapon.IncreaseWeaponLevel();
            }
        }
    }

    /** Gets the Spear's Mastery Level */
    public int GetSpearMasteryLevel()
    {
        return spearMasteryLevel;
    }

    /** Increases the level of the master level of the CLAYMORE */
    public void IncreaseClaymoreMasteryLevel()
    {
        claymoreMasteryLevel++;

        // Check and update weapon upgrade level
        ForgeableWeapon weapon = GetCurrentWeapon();
        if (weapon != null)
        {
            if (weapon.weaponType == ForgeableWeaponType.Claymore)
            {
                weapon.IncreaseWeaponLevel();
            }
        }
    }

    /** Gets the Claymore's Mastery Level */
    public int GetClaymoreMasteryLevel()
    {
        return claymoreMasteryLevel;
    }

    /** Toggle INFINITE DURABILITY FOR CURRENT WEAPON */
    public void ToggleInfiniteDurability(bool isActive)
    {
        blacksmithCharacterAttack.ToggleInfiniteDurability(isActive);
    }

    /** Sets the FORGING SHOCKWAVE skill as active */
    public void ActivateForgingShockwaves()
    {
        isForgingShockwaveActive = true;
    }
    /** Sets the FORGE BURST skill as active */
    public void ActivateForgeBurst()
    {
        isForgingBurstActive = true;
    }
    #endregion

    /** Returns true if dual axes is charging */
    public bool IsCharging()
    {
        return isCharging;
    }

    /** Launches axe projectile on the current axe spawner */
    public void LaunchHeroicAxe(float angle)
    {
        if (currentHeroicAxeSpawner != null)
        {
            currentHeroicAxeSpawner.LaunchAxeProjectile(angle);
        }
    }

    /** Creates Break effect for weapons on animation for burned weapon*/
    public void CheckWeaponBreak()
    {
        blacksmithCharacterAttack.FinishAttackAnimation();
    }

    /** Applies an elemental augment to the current weapon */
    public void ApplyElementalAugment(ElementalAugmentType augment)
    {
        blacksmithCharacterAttack.ApplyElementalAugment(augment);
    }

    /** Adds Legendary Axe invulnerability bonus */
    public void InitiateLegendaryAxeInvulnerability()
    {
        isLegendaryAxeInvulnerabilityActive = true;
        legendaryAxeInvulnerabilityElapsedTime = 0f;
        statusEffectManager.ApplyStatusEffect(invulnerabilityBuff);
    }

    /** Called for Weapon Notes weapons only */
    public void CollectWeapon(ForgeableWeapon weapon)
    {
        // Check if weapon collected was a LEGENDARY WEAPON
        if (weapon.IsLegendaryWeapon())
        {
            // This animator parameter switches to the legendary animation set.
            // SpecialSkillAnimationFinished sets it back to 0.
            animator.SetFloat("IsLegendaryWeapon", 1f);
            isLegendaryWeaponEquipped = true;

            if (weapon.weaponType == ForgeableWeaponType.DualAxes)
            {
                ShowLegendaryAxeIndicator();
            }
        }
        else
        {
            isLegendaryWeaponEquipped = false;
            animator.SetFloat("IsLegendaryWeapon", 0f);
        }

        blacksmithCharacterAttack.EquipWeapon(weapon, false);
        durabilityUI.UpdateDurability(GetCurrentWeapon().GetWeaponDurability(), GetCurrentWeapon().GetMaxWeaponDurability());
        durabilityUI.UpdateUpgradeLevel(GetCurrentWeapon().GetCurrentUpgradeLevel());
    }

    public void IncreaseBetterGripLevel()
    {
        betterGripLevel++;

        // Better Grip lowers the durability spent per attack: level 1 sets it to 5 and level 2
        // sets it to 1. Higher levels change nothing.
        if (betterGripLevel == 1)
        {
            blacksmithCharacterAttack.SetDurabilityPerAttack(5);
        }
        else if (betterGripLevel == 2)
        {
            blacksmithCharacterAttack.SetDurabilityPerAttack(1);
        }
    }

    public void IncreaseWeaponSoulLevel()
    {
        weaponSoulLevel++;
    }

    public int GetWeaponSoulLevel()
    {
        return weaponSoulLevel;
    }

    public void IncreaseMetallicAlloyLevel()
    {
        metallicAlloyLevel++;
    }

    public int GetMetallicAlloyLevel()
    {
        return metallicAlloyLevel;
    }

    public void IncreaseAugmentMasteryLevel()
    {
        augmentMasteryLevel++;
    }

    public int GetAugmentMasteryLevel()
    {
        return augmentMasteryLevel;
    }

    public void IncreaseCombatExpertiseLevel()
    {
        combatExpertiseLevel++;

        // Level 1 waives 2.5% of skill durability costs and level 2 waives 5%. Level 3 and every
        // level after waive 10%.
        if (combatExpertiseLevel == 1)
        {
            chanceToNotUseDurability = 0.025f;
        }
        else if (combatExpertiseLevel == 2)
        {
            chanceToNotUseDurability = 0.05f;
        }
        else
        {
            chanceToNotUseDurability = 0.1f;
        }
    }

    /** Blacksmith's leveling up logic is slightly different when using a charged skill. */
    public override void LevelUp()
    {
        if (currentStressTestSkill != null)
        {
            // A charge in progress is released before the level-up starts, so the level-up does
            // not begin while the skill is still charging.
            skillManager.ReleaseSkillChargeForSkill(currentStressTestSkill);
        }

        base.LevelUp();
    }

    /** Show LEGENDARY AXE INDICATOR */
    public void ShowLegendaryAxeIndicator()
    {
        // The indicator is reset to empty each time it is shown, so an earlier fill does not carry
        // over.
        legendaryAxeIndicator.UpdateIndicator(0f);
        legendaryAxeIndicator.gameObject.SetActive(true);
    }

    /** Updates the amount of fill in the Indicator */
    public void UpdateLegendaryAxeIndicator(float fillPercentage)
    {
        legendaryAxeIndicator.UpdateIndicator(fillPercentage);
    }

    /** Hide LEGENDARY AXE INDICATOR */
    public void HideLegendaryAxeIndicator()
    {
        legendaryAxeIndicator.gameObject.SetActive(false);
    }

    /** Learn Workaholic Passive/changes the Dash Collider to allow it to damage and push enemies away */
    public void LearnWorkaholic()
    {
        dashCollider.isWorkaholicLearned = true;
    }

    /** Define the amount of durability that is regenerated with Sharpening Advance skill (needs to be defined because the skill is level independent) */
    public void SetSharpeningAdvanceDurabilityRegen(int amount)
    {
        sharpeningAdvanceDurabilityRegen = amount;
    }

    /** Define the amount of durability that is regenerated with Regenerative Impact (needs to be defined because the skill is level independent) */
    public void SetRegenerativeImpactDurabilityRegen(int amount)
    {
        regenerativeImpactDurabilityRegen = amount;
    }

    /** Define buff with Quick Response (needs to be defined because the skill is level independent) */
    public void SetQuickResponseBuffStrength(float amount)
    {
        // Each call clones the current buff before setting its strength, so the asset is never
        // edited. The buff lasts 20 seconds.
        quickResponceBuff = Instantiate(quickResponceBuff);
        quickResponceBuff.effectStrength = amount;
        quickResponceBuff.effectDuration = 20f;
        quickResponceBuff.hasDuration = true;
        quickResponseLearned = true;
    }

    /** Define buff with Impactful Counter (*) (needs to be defined because the skill is level independent) */
    public void SetImpactfulCounterBuffStrength(float amount)
    {
        // This is a cloned copy with a fixed 20-second duration, the same as the other hurt buffs.
        impactfulCounterBuff = Instantiate(impactfulCounterBuff);
        impactfulCounterBuff.effectStrength = amount;
        impactfulCounterBuff.effectDuration = 20f;
        impactfulCounterBuff.hasDuration = true;
        impactfulCounterLearned = true;
    }

    /** Define buff with Precise Answer (needs to be defined because the skill is level independent) */
    public void SetPreciseAnswerBuffStrength(float amount)
    {
        // Setting this also marks Precise Answer as learned, which DoDamageToCharacter checks
        // before applying the buff.
        preciseAnswerBuff = Instantiate(preciseAnswerBuff);
        preciseAnswerBuff.effectStrength = amount;
        preciseAnswerBuff.effectDuration = 20f;
        preciseAnswerBuff.hasDuration = true;
        preciseAnswerLearned = true;
    }

    public void SetMotivationalBoostDuration(float amount)
    {
        // A value of zero keeps dashing from starting the Motivational Boost.
        motivationalBoostDuration = amount;
    }
}
