using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Localization.Settings;
using UnityEngine.EventSystems;
using FMODUnity;


/// <summary>
/// Controls the characters characteristics and behaviors.
/// </summary>
public class Character : MonoBehaviour
{
    public Camera mainCamera;

    // References to important scripts
    public CharacterMainActionsSprites mainActionsSprites; // Sprites for the player main actions (normal attacks and skills)
    public GameObject levelUpEffect;
    public CircleCollider2D magnetizeCollider;
    public PlayerInput playerInput; // Reference to the PlayerInput component that controls the character
    public Transform crosshairFollowPosition; // Reference to the crosshair position for gamepad users
    public ClothingSkillManager clothingSkillManager; // Reference to the ClothingSkillManager that exerts the clothing skills
    public SoundEffectsManager soundEffectsManager; // Reference to the SoundEffectsManager which controls all the character's sounds
    public GameObject accessibilityOutline; // The gameobject responsible for making the character outlined (for high visibility setting)
    public AccessibilityDodgeIndicator accessibilityDodgeIndicator;

    // Stats
    [SerializeField]
    protected CharacterStats baseStats;

    [HideInInspector]
    public CharacterStats currentStats;

    public GameObject dustHandlerPrefab; // Reference to the prefab of the dust particles that trail behind the character

    public CharacterClass characterClass; // The name of the class of the character

    protected GameObject crosshairHolder;
    protected GameObject crosshairSprite;

    public bool isInGobMode; // Makes the player invulnerable to damage (used for events)

    // Managers
    protected CharacterStatus characterStatus;
    protected CharacterMovement characterMovement;
    protected CharacterAttack characterAttack;
    protected CharacterHealthManager healthManager;
    protected CharacterGoldManager goldManager;
    protected CharacterSkillManager skillManager;
    protected CharacterExperienceManager experienceManager;
    protected CharacterMaterialManager materialManager;
    protected CharacterStatusEffectManager statusEffectManager;
    protected DamageFlashManager hurtManager;

    protected Animator animator;
    protected Rigidbody2D rigidBody;

    protected SpriteRenderer spriteRenderer;

    protected float baseMagnetizerRadius;

    protected bool isInitialized; // Defines if this character was initialized

    // The duration of the invulnerability the character gains after an event or chest
    protected float afterEventInvulnerabilityDuration = 0.5f; 
    protected float afterEventElapsedTime;
    protected bool eventJustHappened; // Defines if an event just happened

    protected float afterLevelUpInvulnerabilityDuration = 0.5f;
    protected float afterLevelUpElapsedTime;

    public bool characterJustLeveledUp; // Used to define the "I-Frames" the player receives after leveling up
    protected bool alreadyGotSkillThisLevelUp;

    protected bool ignoreFirstUpdateControlScheme = true;

    protected int levelUps; // Define the number of the times the character levelled up (used when the player gains two levels at once and skips the first level up)

    protected GameObject specialHazardIndicator;

    protected float currentExceededBlockChance;

    public bool isChargingSkill;
    public float currentChargingMovSpeedDebuff = 0.6f;
    protected CharacterSkill currentSkillBeingCharged;

    public virtual void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        mainCamera = _mainCamera;

        // Getting character components
        characterStatus = GetComponent<CharacterStatus>();
        characterMovement = GetComponent<CharacterMovement>();
        characterAttack = GetComponent<CharacterAttack>();
        healthManager = GetComponent<CharacterHealthManager>();
        goldManager = GetComponent<CharacterGoldManager>();
        experienceManager = GetComponent<CharacterExperienceManager>();
        skillManager = GetComponent<CharacterSkillManager>();
        materialManager= GetComponent<CharacterMaterialManager>();
        hurtManager = GetComponent<DamageFlashManager>();
        statusEffectManager = GetComponent<CharacterStatusEffectManager>();

        animator = GetComponent<Animator>();
        rigidBody = GetComponent<Rigidbody2D>();

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        // Getting References of the Game
        crosshairHolder = StageManager.instance.gamepadCrosshairHolder;
        crosshairSprite = StageManager.instance.gamepadCrosshairSprite;

        // Base stats receive info of meta upgrades
        baseStats = Instantiate(baseStats);
        // Buffs must be applied before currentStats is cloned, or the run would start without
        // them.
        ApplyPermanentBuffs();

        // Characters initial stats are a copy of its base ones
        currentStats = Instantiate(baseStats);

        // The radius is read once here; magnet buffs and debuffs scale this starting value, so
        // stacking adds linearly instead of compounding.
        baseMagnetizerRadius = magnetizeCollider.radius;

        // Initializing scripts
        statusEffectManager.Initialize(this);
        // The managers get currentStats, not baseStats, and the stat code below changes that same
        // object.
        characterMovement.Initialize(mainCamera, characterStatus, currentStats, animator, skillManager, crosshairSprite.transform, characterAttack);
        characterAttack.Initialize(mainCamera, characterStatus, currentStats, animator, crosshairSprite.transform, skillManager, statusEffectManager);
        experienceManager.Initialize(characterStatus, animator);
        healthManager.Initialize(currentStats);
        // The special skill and dodge skill that InitializeActionsUI reads come from the skill
        // manager, so these calls must run before the UI setup below.
        skillManager.Initialize(mainCamera, characterAttack, characterMovement, currentStats, characterStatus, animator, characterAttack.currentWeapon, crosshairSprite.transform, statusEffectManager);
        hurtManager.SetPostProcessVolume(postProcessVolume);

        // Defining attack slots for the basic weapon of the Character
        characterAttack.ApplyWeaponSkills();

        // If the clothing system is unlocked, apply the clothing skills to the character
        if(SaveStateManager.instance.IsWeavingSystemUnlocked() && clothingSkillManager != null)
        {
            clothingSkillManager.Initialize(this);
        }

        // Setting Action UI
        InitializeActionsUI();
        InitializeStatPanel();

        // Accessibility
        if(SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting()){
            accessibilityOutline.SetActive(true);
        }

        if(SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting()){
            accessibilityDodgeIndicator.gameObject.SetActive(true);
        }

        isInitialized = true;
    }

    protected virtual void InitializeStatPanel()
    {
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, characterAttack.currentWeapon.weaponDamage);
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

    protected virtual void InitializeActionsUI()
    {
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);

        // Normal attack
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, mainActionsSprites.basicAttackDisabledSprite, mainActionsSprites.basicAttackEnabledSprite, false, 0, 0);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, characterAttack.currentWeapon.GetWeaponNameLocalizedString(), characterAttack.currentWeapon.weaponLevel, true, characterAttack.currentWeapon.GetWeaponDescriptionLocalizedString(), characterAttack.currentWeapon.weaponDamage, characterAttack.currentWeapon.weaponAttackSpeed, characterAttack.currentWeapon.GetWeaponID());

        // Skill attack
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, mainActionsSprites.specialAttackDisabledSprite, mainActionsSprites.specialAttackEnabledSprite, false, 0, 0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, skillManager.GetSpecialSkill().skillNameLocalizedString, skillManager.GetSpecialSkill().GetCurrentLevel(), skillManager.GetSpecialSkill().hasMoreThanOneLevel, skillManager.GetSpecialSkill().GetSkillDescriptionLocalizedString(), skillManager.GetSpecialSkill().skillDamage, skillManager.GetSpecialSkill().skillCooldown, skillManager.GetSpecialSkill().skillID);

        // Dodge Skill
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.disabledSkillSprite, skillManager.dodgeSkill.enabledSkillSprite, false, 0, 0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.skillNameLocalizedString, skillManager.dodgeSkill.GetCurrentLevel(), skillManager.dodgeSkill.hasMoreThanOneLevel, skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(), skillManager.dodgeSkill.skillDamage, skillManager.dodgeSkill.skillCooldown, skillManager.dodgeSkill.skillID);
    }

    /// <summary>
    /// Applies all the stat increasing upgrades acquired outside of the stage
    /// </summary>
    public void ApplyPermanentBuffs()
    {
        baseStats.health += Mathf.RoundToInt(SaveStateManager.instance.LoadBuffInfo(StatName.MaxHealth));
        // Movement speed buffs are a fraction of the base value; 5 speed with a 0.1 buff becomes
        // 5.5.
        baseStats.movingSpeed += baseStats.movingSpeed * SaveStateManager.instance.LoadBuffInfo(StatName.MovementSpeed);
        baseStats.critChance += SaveStateManager.instance.LoadBuffInfo(StatName.CriticalChance);
    }

    /// <summary>
    /// Boosts a certain player status
    /// </summary>
    public virtual void IncreaseStatus(StatName statToIncrease, float amount, bool isTempBuff = false)
    {
        switch (statToIncrease)
        {
            case StatName.MaxHealth:
                // The stat panel is not updated for max health; the health UI is expected to
                // follow through the health manager.
                healthManager.IncreaseMaxHealth(Mathf.RoundToInt(amount));
                break;

            case StatName.AttackSpeed:
                characterAttack.IncreaseAttackSpeed(amount, isTempBuff);
                // For fraction stats the panel is passed the change, not the new total; for crit,
                // weapon damage and block chance it is passed the new value.
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.SkillCooldown:
                skillManager.IncreaseSkillCooldownReduction(amount, isTempBuff);
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.SkillDamage:
                skillManager.IncreaseSkillDamage(amount, isTempBuff);
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.WeaponDamage:
                characterAttack.IncreaseWeaponDamage(amount, isTempBuff);
                if(characterAttack.currentWeapon != null)
                {
                    GameplayUIManager.instance.UpdateStatPanel(statToIncrease, characterAttack.currentWeapon.weaponDamage);
                }
                break;

            case StatName.MagnetRadius:
                // A magnet amount of 0.2 on a base radius of 3 adds 0.6 every time, whatever the
                // current radius.
                magnetizeCollider.radius += baseMagnetizerRadius * amount;
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.ExperienceGain:
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.GoldGain:
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.MaterialDropChance:
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.MovementSpeed:
                // Speed changes are measured against baseStats, so adding and later removing the
                // same amount returns to the starting speed unless the zero clamp on decrease cut
                // the removal short.
                currentStats.movingSpeed += baseStats.movingSpeed * amount;
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.CriticalChance:
                currentStats.critChance += amount;
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, currentStats.critChance);
                break;

            case StatName.DashCooldown:
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, amount);
                break;

            case StatName.BlockChance:
                currentStats.blockChance += amount;

                // Block chance is capped at 0.6 and the overflow is kept in
                // currentExceededBlockChance so later decreases eat the overflow first; adding 0.3
                // to 0.5 stores 0.6 and keeps 0.2 aside.
                if(currentStats.blockChance > 0.6f)
                {
                    // Adds to the overflow already stored, which the capped chance does not count.
                    currentExceededBlockChance += currentStats.blockChance - 0.6f;
                    currentStats.blockChance = 0.6f;
                }
                GameplayUIManager.instance.UpdateStatPanel(statToIncrease, currentStats.blockChance);
                break;
        }
    }

    /// <summary>
    /// Reduces a certain player status.
    /// </summary>
    public void DecreaseStatus(StatName statToDecrease, float amount)
    {
        switch (statToDecrease)
        {
            case StatName.MaxHealth:
                // The cast drops the fraction, while IncreaseStatus rounds, so 1.6 adds 2 but
                // removes 1.
                healthManager.DecreaseMaxHealth((int) amount);
                break;

            case StatName.AttackSpeed:
                characterAttack.DecreaseAttackSpeed(amount);
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.SkillCooldown:
                skillManager.DecreaseSkillCooldownReduction(amount);
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.SkillDamage:
                skillManager.DecreaseSkillDamage(amount);
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.WeaponDamage:
                // Unlike the increase, a weapon damage decrease does not refresh the stat panel.
                characterAttack.DecreaseWeaponDamage(amount);
                break;

            case StatName.MagnetRadius:
                magnetizeCollider.radius -= baseMagnetizerRadius * amount;

                if(magnetizeCollider.radius < 0)
                {
                    magnetizeCollider.radius = 0;
                }

                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.ExperienceGain:
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.GoldGain:
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.MaterialDropChance:
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.MovementSpeed:
                // A speed drop larger than the current speed is clamped to zero; adding the same
                // amount back then leaves the character faster than before.
                currentStats.movingSpeed -= baseStats.movingSpeed * amount;
                
                if(currentStats.movingSpeed < 0)
                {
                    currentStats.movingSpeed = 0;
                }

                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.CriticalChance:
                currentStats.critChance -= amount;

                if(currentStats.critChance < 0)
                {
                    currentStats.critChance = 0;
                }
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, currentStats.critChance);
                break;

            case StatName.DashCooldown:
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, -amount);
                break;

            case StatName.BlockChance:
                // Decreases take from the stored overflow first and lower the real chance only by
                // what the overflow can't cover.
                if(currentExceededBlockChance > 0)
                {
                    // With 0.2 stored and a decrease of 0.3, excessAmount is 0.1, so blockChance
                    // drops by 0.1 and the stored overflow is used up.
                    float excessAmount = amount - currentExceededBlockChance;

                    if(excessAmount >= 0)
                    {
                        currentStats.blockChance -= excessAmount;
                        currentExceededBlockChance = 0;
                    }
                    else
                    {
                        // A decrease smaller than the overflow only shrinks the overflow, so
                        // blockChance stays at the cap; 0.2 stored minus 0.15 leaves 0.05.
                        currentExceededBlockChance -= amount;
                        if(currentExceededBlockChance < 0)
                            currentExceededBlockChance = 0;
                    }
                }
                else
                {
                    // Without stored overflow there is no lower bound here, so blockChance can go
                    // below zero; the damage path then never blocks, since it only rolls when the
                    // chance is above zero.
                    currentStats.blockChance -= amount;
                }
                GameplayUIManager.instance.UpdateStatPanel(statToDecrease, currentStats.blockChance);
                break;
        }
    }

    /// <summary>
    /// Applies a status effect (slow, poison, burn, etc) to the player.
    /// </summary>
    public void ApplyStatusEffect(StatusEffect statusEffect)
    {
        statusEffectManager.ApplyStatusEffect(statusEffect);
    }

    /// <summary>
    /// Removes a list of negative status effects applied on the player.
    /// </summary>
    public void RemoveStatusEffects(List<string> statusEffectNames)
    {
        statusEffectManager.RemoveStatusEffects(statusEffectNames);
    }

    /// <summary>
    /// Removes a negative status effect applied on the player.
    /// </summary>
    public void RemoveStatusEffect(StatusEffect statusEffect)
    {
        statusEffectManager.RemoveStatusEffect(statusEffect.effectName);
    }

    /// <summary>
    /// Adds a visual object representing a shield to the player.
    /// </summary>
    public void ActivateShield(GameObject shieldPrefab)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Up");
        statusEffectManager.ActivateShield(shieldPrefab);
    }

    /// <summary>
    /// Removes a visual object representing a shield from the player.
    /// </summary>
    public void RemoveShield()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Break");
        statusEffectManager.RemoveShield();
    }

    public void PlaySound(string eventPath)
    {
        soundEffectsManager.PlaySound(eventPath);
    }

    /// <summary>
    /// Defines if the crosshair of the gamepad user will be shown or not.
    /// </summary>
    public virtual void UpdateControlScheme()
    {
        // The first call is skipped; the starting scheme comes from DefineInitialControlScheme.
        if(ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        // characterStatus is only set by InitializeCharacter, so scheme changes before then are
        // ignored.
        if(characterStatus != null)
        {
            switch(playerInput.currentControlScheme)
            {
                case "Keyboard&Mouse":
                    characterStatus.isBeingControlledByGamepad = false;
                    crosshairHolder.SetActive(false);
                    break;
                case "Gamepad":
                    characterStatus.isBeingControlledByGamepad = true;
                    crosshairHolder.SetActive(true);
                    break;
                // Other scheme names leave the gamepad flag and crosshair as they are.
                default:
                    break;
            }

            StageManager.instance.UpdateControlScheme();
        }
    }

    public virtual void DefineInitialControlScheme(string controlScheme)
    {
        if(characterStatus != null)
        {
            switch(controlScheme)
            {
                case "Keyboard&Mouse":
                    characterStatus.isBeingControlledByGamepad = false;
                    crosshairHolder.SetActive(false);
                    break;
                case "Gamepad":
                    characterStatus.isBeingControlledByGamepad = true;
                    crosshairHolder.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Checks the input of the dash action.
    /// </summary>
    public virtual void OnDash(InputAction.CallbackContext context)
    {
    }

    /// <summary>
    /// Checks the input of the action that aims the gamepad crosshair.
    /// </summary>
    public virtual void OnAim(InputAction.CallbackContext context)
    {
        if(characterStatus.isBeingControlledByGamepad)
        {
            // Get player input
            Vector2 rightAxis = context.ReadValue<Vector2>();

            // Move the crosshair
            MoveCrosshair(rightAxis);
        }
    }

    /// <summary>
    /// Moves the gamepad crosshair to a certain position.
    /// </summary>
    public void MoveCrosshair(Vector2 axis)
    {
        // Dead zone for the controller, to avoid some unintentional movement
        if(axis.x < 0.5f && axis.y < 0.5f && axis.x > -0.5f && axis.y > -0.5f)
        {
            return;
        }

        // The crosshair holder is rotated, not moved, so the crosshair orbits the character; Atan2
        // gives radians and ×180/π turns them to degrees, and (0, 1) gives 90.
        crosshairHolder.transform.eulerAngles = new Vector3(0, 0, (Mathf.Atan2(axis.y, axis.x) * 180 / Mathf.PI));
    }

    /// <summary>
    /// Makes the character look at the direction the cursor is.
    /// </summary>
    protected virtual void LookAtCursor()
    {
        if(!characterStatus.isDashing && !characterStatus.isDead && !characterStatus.isInSpecialAnimation && !characterStatus.isLevelingUp && !characterStatus.isGamePaused)
        {
            Vector3 aimAt;

            if (characterStatus.isBeingControlledByGamepad)
            {
                aimAt = crosshairSprite.transform.position;
            }
            else
            {
                // The mouse position is in screen pixels and is turned into world space before it
                // is compared with the character.
                aimAt = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            // The character flips by the sign of its x scale; the size is kept through Abs and z
            // is set to 1.
            if (aimAt.x >= transform.position.x)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }
    }

    /// <summary>
    /// Defines the correct animation according to the characters state.
    /// </summary>
    protected virtual void CheckAnimation()
    {
        // Walk and Idle are played only when no other action owns the animator, or they would cut
        // off attacks, dashes, skills and death.
        if (!characterStatus.isAttacking && !characterStatus.isDashing && !characterStatus.isDead && !characterStatus.isUsingSkill && !characterStatus.isInSpecialAnimation && !characterStatus.isLevelingUp)
        {
            if (characterStatus.isMoving)
            {
                animator.Play("Walk");
            }
            else
            {
                animator.Play("Idle");
            }
        }
    }

    /// <summary>
    /// Deals damage to the character.
    /// </summary>
    public virtual void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Any of these states ignores the hit entirely, with no knockback, sound or shield loss;
        // isHurt works as a short cooldown, so a second hit in the same hurt window is dropped.
        if (characterStatus.isDead || characterStatus.isHurt || characterStatus.isDashing || isInGobMode || characterStatus.isInvulnerable || characterJustLeveledUp || characterMovement.isInvulnerableAfterDash)
        {
            return;
        }

        // If the character has a shield, don't damage them and remove the shield
        if(statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();

            return;
        }

        // If the character has a chance to block damage, check if this attack will be blocked
        bool blockedAttack = false;
        if(currentStats.blockChance > 0)
        {
            // Random.Range with float bounds can return 1 itself, so a blockChance of 1 could
            // still let a hit through; the chance is capped at 0.6 anyway.
            blockedAttack = Random.Range(0f, 1f) < currentStats.blockChance;
        }

        // If the damage was blocked
        if(blockedAttack)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();

            StageStatsManager.instance.IncreaseTimesBlocked(1);

            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;

            return;
        }

        healthManager.DecreaseHealth(amount);

        // Health is checked after the decrease, so a hit that leaves exactly 0 goes straight to
        // death with no knockback or vignette.
        if (healthManager.GetCurrentHealth() > 0)
        {
            FoodSystemManager.instance.ReactToPlayerHurt();
            ElixirSystemManager.instance.ReactToPlayerHurt();

            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;
            hurtManager.ApplyVignetteEffect();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
            ProcessDeath();
        }
    }

    /// <summary>
    /// Deals damage to the player that cannot be avoided nor blocked.
    /// </summary>
    public virtual void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Unlike DoDamageToCharacter, this path ignores dashing, isInvulnerable, dash
        // invulnerability and the level up grace period, and never rolls block chance; it still
        // stops at isHurt, god mode and an active shield.
        if (characterStatus.isDead || characterStatus.isHurt || isInGobMode)
        {
            return;
        }

        // If the character has a shield, don't damage them and remove the shield
        if(statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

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
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
            ProcessDeath();
        }
    }

    /// <summary>
    /// Applies a knockback to the player.
    /// </summary>
    protected virtual void ApplyKnockback(Vector3 damageOriginPosition, float knockbackStrength)
    {
        // The player is pushed away from the damage source, so the force uses the negated
        // direction toward the origin; if both positions match, the direction is zero and no push
        // happens.
        Vector2 knockbackDirection = (damageOriginPosition - transform.position).normalized;
        characterStatus.isInHurtKnockback = true;
        // Velocity is cleared first so the impulse is not added to the current movement.
        rigidBody.velocity = Vector2.zero;
        rigidBody.AddForce(-knockbackStrength * knockbackDirection, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Heals the player.
    /// </summary>
    public virtual void HealCharacter(int amount)
    {
        // If the character is already dead, it can't be healed
        if (characterStatus.isDead)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Heal");
        healthManager.HealHealth(amount);
        FoodSystemManager.instance.ReactToPlayerHeal();
        ElixirSystemManager.instance.ReactToPlayerHeal();

        StageStatsManager.instance.IncreaseHeartsHealed(amount);
    }

    /// <summary>
    /// Stuns the player.
    /// </summary>
    public void StunCharacter()
    {
        characterStatus.isStunned = true;
    }

    /// <summary>
    /// Removes a stun status effect applied on the player.
    /// </summary>
    public void RemoveStun()
    {
        characterStatus.isStunned = false;
    }

    /// <summary>
    /// Immobilizes the player.
    /// </summary>
    public void ImmobilizeCharacter()
    {
        characterStatus.isImmobilized = true;
    }

    /// <summary>
    /// Removes a immobilization status effect applied on the player.
    /// </summary>
    public void RemoveImmobilization()
    {
        characterStatus.isImmobilized = false;
    }

    /// <summary>
    /// Processes the player's death.
    /// </summary>
    protected virtual void ProcessDeath()
    {
        // The magnet child is switched off so pickups are no longer pulled in; the gold,
        // experience and material methods also ignore input once isDead is set.
        magnetizeCollider.gameObject.SetActive(false);
        characterStatus.isDead = true;
        characterStatus.isUsingSkill = false;
        characterStatus.isAttacking = false;
        characterStatus.isMoving = false;
        rigidBody.velocity = Vector2.zero;

        animator.Play("Death");

        StageManager.instance.StopStageMusic();
        StageManager.instance.PlayLoseChime();

        // The wait uses real time, so game over still comes if timeScale is zero when death
        // happens.
        StartCoroutine(ProcessTimeUntilGameOverUI());
    }

    /// <summary>
    /// Makes the move invulnerable, stops all its movement and actions.
    /// </summary>
    public virtual void PrepareCharacterForEvent()
    {
        characterStatus.isInEvent = true;
        eventJustHappened = false;
        characterStatus.isInSpecialAnimation = true;
        // Event invulnerability uses isInGobMode; ReactivateCharacter does not clear it, and it is
        // cleared later by ProcessAfterEventInvulnerability after
        // afterEventInvulnerabilityDuration.
        isInGobMode = true;
        characterStatus.isUsingSkill = false;
        characterStatus.isAttacking = false;
        characterStatus.isMoving = false;
        rigidBody.velocity = Vector2.zero;
    }

    /// <summary>
    /// Processes the time the player will be invulnerable and moving freely after an event happened or they collected an end-of-stage chest.
    /// </summary>
    public virtual void ProcessAfterEventInvulnerability()
    {
        if(eventJustHappened)
        {
            afterEventElapsedTime += Time.deltaTime;
            // The timer counts Time.deltaTime, so it stops while timeScale is 0 and the 0.5
            // seconds are game time.
            if(afterEventElapsedTime > afterEventInvulnerabilityDuration)
            {
                eventJustHappened = false;
                isInGobMode = false;
            }
        }
    }

    /// <summary>
    /// Processes the time the player will be invulnerable after leveling up.
    /// </summary>
    public virtual void ProcessAfterLevelUpInvulnerability()
    {
        if(characterJustLeveledUp)
        {
            afterLevelUpElapsedTime += Time.deltaTime;

            if(afterLevelUpElapsedTime > afterLevelUpInvulnerabilityDuration)
            {
                // The elapsed time is cleared here and again in ProcessLevelUp, so a new level up
                // always gets the full grace time.
                afterLevelUpElapsedTime = 0;
                characterJustLeveledUp = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }

    /// <summary>
    /// Restores the regular behaviors of the character after an event happened or the player collected an end-of-stage chest.
    /// </summary>
    public virtual void ReactivateCharacter()
    {
        characterStatus.isInEvent = false;
        characterStatus.isInSpecialAnimation = false;
        afterEventElapsedTime = 0;
        // This starts the after event grace timer; the player can move again but stays immune
        // until the timer runs out.
        eventJustHappened = true;
    }

    /// <summary>
    /// Increases the gold amount of the player.
    /// </summary>
    public void IncreaseGoldAmount(int amount, bool goldCameFromChest)
    {
        if(characterStatus.isDead)
        {
            return;
        }

        goldManager.IncreaseGold(amount, goldCameFromChest);
    }

    /// <summary>
    /// Decreases the gold amount of the player.
    /// </summary>
    public void DecreaseGoldAmount(int amount)
    {
        goldManager.DecreaseGold(amount);
    }

    /// <summary>
    /// Increases the experience amount of the player.
    /// </summary>
    public void IncreaseExperience(int amount, bool givesALevel)
    {
        if(characterStatus.isDead)
        {
            return;
        }

        experienceManager.IncreaseExperience(amount, givesALevel);
    }

    /// <summary>
    /// Increases the material amount of the player.
    /// </summary>
    public void IncreaseMaterialAmount(MaterialInfo material)
    {
        if(characterStatus.isDead)
        {
            return;
        }
        
        materialManager.AddMaterial(material);
    }

    public void IncreaseMaterialAmount(MaterialInfo material, int amount)
    {
        if(characterStatus.isDead)
        {
            return;
        }
        
        materialManager.AddMaterial(material, amount);
    }

    /// <summary>
    /// Makes the character level up.
    /// </summary>
    public virtual void LevelUp()
    {
        // If the player level up while doing a level up animation, don't run it again, just add another level up to the queue
        if(characterStatus.isLevelingUp || levelUps > 0){
            // A level up during the window, or while an earlier one waits for an event to end, is
            // only counted; the running ProcessLevelUp coroutine uses it up. A new level up after
            // it starts a fresh count of 1.
            levelUps += 1;
            return;
        }

        levelUps = 1;
        StartCoroutine(ProcessLevelUp());
    }

    /// <summary>
    /// Makes the character charge a skill.
    /// </summary>
    public virtual void PrepareForChargedSkill(CharacterSkill skill)
    {
        // A second charge call while already charging is ignored, so the speed debuff is never
        // applied twice.
        if(!isChargingSkill)
        {
            isChargingSkill = true;

            currentSkillBeingCharged = skill;
            currentChargingMovSpeedDebuff = currentSkillBeingCharged.chargingMovementSpeedDebuff;
            
            characterStatus.isInSpecialAnimation = true;
            // Speed is cut by the skill's debuff as a fraction of base speed, and
            // ReleasedSkillCharge gives back the same amount, so currentChargingMovSpeedDebuff
            // must not change between the two.
            DecreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff);
            
            animator.Play("Walk");
            animator.SetFloat("isCharging", 1);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Charge_Up");
        }
    }

    public virtual void UpdateSkillCharge(int chargeLevel)
    {
    }

    /// <summary>
    /// Makes the player stop charging a skill.
    /// </summary>
    public virtual void ReleasedSkillCharge()
    {
        if(isChargingSkill)
        {
            isChargingSkill = false;
            currentSkillBeingCharged.ResetSkillCharge();

            // This adds back the same value taken in PrepareForChargedSkill.
            IncreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff);

            characterStatus.isUsingSkill = false;
            characterStatus.isInSpecialAnimation = false;

            animator.SetFloat("isCharging", 0);
            soundEffectsManager.StopLoopSound();

            currentSkillBeingCharged = null;
        }
    }

    /// <summary>
    /// Finishes the level up animation and displays the skills the player can choose.
    /// </summary>
    public void FinishLevelUpAnimation()
    {
        // Get random skills
        List<CharacterSkill> randomSkills = skillManager.GetSkillsForLevelUp();

        // Show window that the player can choose only one out of four skills
        GameplayUIManager.instance.ShowLevelUpUI(randomSkills, this);
    }

    /// <summary>
    /// Changes the skills presented in the level up UI
    /// </summary>
    public void RerollSkills()
    {
        // Get random skills
        List<CharacterSkill> randomSkills = skillManager.GetSkillsForLevelUp();

        // Show window that the player can choose only one out of four skills
        GameplayUIManager.instance.RerollLevelUpSkills(randomSkills, this);
    }

    public void RemoveSkillFromPool(int skillID)
    {
        skillManager.RemoveSkillFromPool(skillID);
    }

    /// <summary>
    /// Makes the character stop levelling up.
    /// </summary>
    public void FinishedChoosingLevelUpSkills()
    {
        characterStatus.isLevelingUp = false;
    }

    /// <summary>
    /// Makes the character collect a normal/special chest.
    /// </summary>
    public virtual void CollectChest(int goldAmount, ChestType chestType)
    {
        // Pause the game
        Time.timeScale = 0;

        switch (chestType)
        {
            case ChestType.Skill:
                // Get random skills
                CharacterSkill specialSkill = skillManager.GetSkillForChest();

                // If there is still a skill to give
                if(specialSkill != null)
                {
                    // Skill chest gold is added here; the material window (else) adds it itself.
                    goldManager.IncreaseGold(goldAmount, true);
                    // Show window that the player can choose only one out of four skills, and gold
                    GameplayUIManager.instance.ShowSkillChestUI(specialSkill, goldAmount, this);
                }
                else
                {
                    GameplayUIManager.instance.ShowMaterialChestUI(StageManager.instance.GetMaterialsForExtraChest(), goldAmount, this);
                }
                break;

            case ChestType.EndOfStage:
                // Show window that the player gives up or not after the mini-boss and also the time elapsed
                GameplayUIManager.instance.ShowEndOfStageChestUI(this, false);
                break;
            case ChestType.AreaBoss:
                // Show window that the player gives up or not after the mini-boss and also the time elapsed
                GameplayUIManager.instance.ShowEndOfStageChestUI(this, true);
                break;
        }
        // The UI map is set after any case, including a chest type with no matching case, which
        // leaves the game paused on the UI map.
        playerInput.SwitchCurrentActionMap("UI");
    }

    /// <summary>
    /// Finishes the chest collection process.
    /// </summary>
    public void FinishedChestCollection()
    {
        // While a level up owns the pause, closing the chest leaves time stopped and the UI map
        // on; ProcessLevelUp resumes play when it ends.
        if(!characterStatus.isLevelingUp)
        {
            playerInput.SwitchCurrentActionMap("Player");

            // Resume the game
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Gives the player a skill whenever they choose one from the level up menu.
    /// </summary>
    public void GetSkill(CharacterSkill skill)
    {
        // If this is not the localization scene, so the player shouldn't have their skills upgraded by the Localization Scene debug
        if(!GameplayManager.instance.IsLocalizationModeActive())
        {
            // If the player already got an skill this level up (happens when the player tries to click multiple times on a skill because of a lag), don't give more skills
            if (alreadyGotSkillThisLevelUp)
            {
                return;
            }

            // The guard is cleared by ProcessLevelUp for each queued level, so each choice window
            // grants only one skill.
            alreadyGotSkillThisLevelUp = true;
        }

        // Check the type of the skill and apply its upgrades accordingly
        switch (skill.skillType)
        {
            case SkillType.Passive:
                skillManager.AddNewSkill(skill);
                break;

            case SkillType.Active:
                skillManager.AddNewSkill(skill);
                break;

            case SkillType.WeaponUpgrade:
                characterAttack.IncreaseWeaponLevel();
                break;

            case SkillType.SpecialSkill:
                skillManager.IncreaseSpecialSkillLevel();
                break;

            case SkillType.DodgeSkill:
                skillManager.IncreaseDodgeSkillLevel();
                break;

            case SkillType.MaterialSkill:
                StageMaterialSkill materialSkill = (StageMaterialSkill)skill;
                // Material skills give their amount through the same dead check as normal pickups.
                IncreaseMaterialAmount(materialSkill.materialInfo.materialInfo, materialSkill.materialInfo.amount);
                break;

            case SkillType.GoldSkill:
                GoldSkill goldSkill = (GoldSkill)skill;
                IncreaseGoldAmount(goldSkill.goldAmount, true);    // Useless for now, as this skill is not used for anything
                break;

            case SkillType.InstantHealSkill:
                // The instant heal skill always heals one point, whatever the skill holds.
                HealCharacter(1);
                break;

            case SkillType.RandomStatSkill:
                RandomStatSkill randomStatSkill = (RandomStatSkill)skill;
                // Random stat skills are applied as permanent, since isTempBuff is left false.
                IncreaseStatus(randomStatSkill.chosenStat, randomStatSkill.statStrength);
                break;
            
            // Limit break skills are taken with no effect applied here.
            case SkillType.WeaponLimitBreak:
                break;
        }
    }

    /// <summary>
    /// Reduce a skill level.
    /// </summary>
    public void ReduceSkillLevel(CharacterSkill skill)
    {
        // Only leveled skill types can be lowered; material, gold, heal and random stat grants
        // have no case and are ignored.
        switch (skill.skillType)
        {
            case SkillType.Passive:
                skillManager.DecreasePassiveSkillLevel(skill.skillID);
                break;

            case SkillType.Active:
                skillManager.DecreaseActiveSkillLevel(skill.skillID);
                break;
            
            case SkillType.WeaponUpgrade:
                characterAttack.DecreaseWeaponLevel();
                break;

            case SkillType.SpecialSkill:
                skillManager.DecreaseSpecialSkillLevel();
                break;

            case SkillType.DodgeSkill:
                skillManager.DecreaseDodgeSkillLevel();
                break;

            case SkillType.WeaponLimitBreak:
                break;
        }
    }

    /// <summary>
    /// Defines whether an skill slot will be in autocast mode or not.
    /// </summary>
    public void ToggleAutoSkill(int slotIndex)
    {
        skillManager.ToggleAutoSkill(slotIndex);
    }

    /// <summary>
    /// Defines whether the basic attack will be in autocast mode or not.
    /// </summary>
    public void ToggleBasicAttackAuto()
    {
        characterAttack.ToggleAutoAttack();
    }

    /// <summary>
    /// Makes the character swap two active skill slot places.
    /// </summary>
    public void SwapSkillOrder(int initialSlotIndex, int finalSlotIndex)
    {
        skillManager.SwapSkillOrder(initialSlotIndex, finalSlotIndex);
    }

    /// <summary>
    /// Tells if an active skill slot is empty.
    /// </summary>
    public bool IsActiveSkillSlotEmpty(int slotIndex)
    {
        return skillManager.IsActiveSkillSlotEmpty(slotIndex);
    }

    /// <summary>
    /// Retrieve the character's weapon's current weapon damage.
    /// </summary>
    public virtual int GetPlayerWeaponDamage(bool withoutBuffs = false)
    {
        if(withoutBuffs)
        {
            return characterAttack.currentWeapon.GetWeaponDamageWithoutBuffs();
        }

        return characterAttack.currentWeapon.weaponDamage;
    }

    /// <summary>
    /// Retrieve the character's current crit chance.
    /// </summary>
    public float GetPlayerCritChance()
    {
        return currentStats.critChance;
    }

    /// <summary>
    /// Retrieve the character's current health.
    /// </summary>
    public int GetCurrentHealth()
    {
        return healthManager.GetCurrentHealth();
    }

    /// <summary>
    /// Retrieve the character's current maximum life.
    /// </summary>
    public int GetMaxHealth()
    {
        return healthManager.GetMaxHealth();
    }

    /// <summary>
    /// Retrieve the character's current special skill's info.
    /// </summary>
    public CharacterSkill GetSpecialSkillInfo()
    {
        return skillManager.GetSpecialSkill();
    }

    public bool IsMoving()
    {
        return characterStatus.isMoving;
    }

    /// <summary>
    /// Handles the character level up process.
    /// </summary>
    IEnumerator ProcessLevelUp()
    {
        // While the character is participating on an event, wait for it to finish before the level up
        while(characterStatus.isInEvent)
        {
            yield return null;
        }

        // isLevelingUp is set only after any event ends; LevelUp calls made while an event runs
        // add to levelUps, which is above 0 until this coroutine has used it up.
        characterStatus.isLevelingUp = true;
        alreadyGotSkillThisLevelUp = false;

        // Save if the player is holding the attack button to continue attacking after the level up
        bool wasAttackHeld = characterAttack.isAttackHeld;

        // Pause the game
        Time.timeScale = 0;

        //Reset and activate the level up animation
        levelUpEffect.SetActive(true);
        levelUpEffect.GetComponent<Animator>().Play("LevelUp", 0, 0);

        playerInput.SwitchCurrentActionMap("UI");

        // Each pass waits for the open choice to close, then uses one queued level; with levelUps
        // at 3 the window opens once here and twice more from this loop, and LevelUp calls made
        // meanwhile only add to the count.
        while(levelUps > 0)
        {
            while(characterStatus.isLevelingUp)
            {
                yield return null;
            }

            levelUps -= 1;

            // Only later level ups open the window from here; FinishLevelUpAnimation opens the
            // first one when the effect animation ends.
            if(levelUps > 0)
            {
                characterStatus.isLevelingUp = true;
                alreadyGotSkillThisLevelUp = false;

                // Get random skills
                List<CharacterSkill> randomSkills = skillManager.GetSkillsForLevelUp();

                // Show window that the player can choose only one out of four skills
                GameplayUIManager.instance.ShowLevelUpUI(randomSkills, this);
            }
            yield return null;
        }

        // If the player didn't open the pause menu while leveling up, return to the normal game flow
        if(!GameplayUIManager.instance.IsGamePaused())
        {
            playerInput.SwitchCurrentActionMap("Player");

            // Resume the game
            Time.timeScale = 1;
        }

        // After leveling up, the character gets a little time of invulnerability to avoid bad situations
        characterJustLeveledUp = true;
        characterStatus.isInvulnerable = true;
        afterLevelUpElapsedTime = 0;
        // The held attack flag is restored after the UI map switch, which may have cleared it
        // while the level up window was open.
        characterAttack.isAttackHeld = wasAttackHeld;
    }

    /// <summary>
    /// Waits until the death animation ends before the game over UI gets displayed.
    /// </summary>
    IEnumerator ProcessTimeUntilGameOverUI()
    {
        // 1.2 seconds of real time gives the death animation room to play before the stage fails.
        yield return new WaitForSecondsRealtime(1.2f);

        StageManager.instance.FailStage();
    }

    /// <summary>
    /// Checks the input of the pause game action.
    /// </summary>
    public virtual void OnPressStart(InputAction.CallbackContext context)
    {
        // Only pause the game if the character is not leveling up
        if (context.performed && !characterStatus.isLevelingUp)
        {
            GameplayUIManager.instance.TogglePauseMenu();
        }
    }

    /// <summary>
    /// This only sets the flag and input map; time scale is left to the caller.
    /// </summary>
    public void PauseGame(bool isPaused)
    {
        if(isPaused)
        {
            characterStatus.isGamePaused = true;
            playerInput.SwitchCurrentActionMap("UI");
        }
        else
        {
            characterStatus.isGamePaused = false;
            playerInput.SwitchCurrentActionMap("Player");
        }
    }

    /// <summary>
    /// Checks the input of the use special skill action.
    /// </summary>
    public virtual void OnSpecialSkill(InputAction.CallbackContext context)
    {
    }

    /// <summary>
    /// Uses the special skill.
    /// </summary>
    public virtual void UseSpecialSkill()
    {
    }

    /// <summary>
    /// Checks the input to navigate an UI.
    /// </summary>
    public void OnNavigateUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnNavigate(context);
    }

    /// <summary>
    /// Checks the input to select an action on the UI.
    /// </summary>
    public void OnSelectUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnSelect(context);
    }

    /// <summary>
    /// Checks the input to return to the previous UI menu.
    /// </summary>
    public virtual void OnGoBackUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnGoBack(context);
    }

    /// <summary>
    /// Checks the input to change to the previous page on the pause menu.
    /// </summary>
    public void OnTurnPageLeftUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnTurnPageLeft(context);
    }

    /// <summary>
    /// Checks the input to change to the next page on the pause menu.
    /// </summary>
    public void OnTurnPageRightUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnTurnPageRight(context);
    }

    /// <summary>
    /// Toggles the autocast of skill slots and attacks.
    /// </summary>
    public void OnRightTriggerPressUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnRightTriggerPress(context);
    }

    /// <summary>
    /// Checks the input of the action that swaps information about a skill on the UI between its description and its info.
    /// </summary>
    public virtual void OnSpecialActionUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnSpecialAction(context);
    }

    /// <summary>
    /// Checks the input of the action that changes between the Weapon/Skill tab and the Buffs/Debuffs tab.
    /// </summary>
    public virtual void OnSwapMenuUI(InputAction.CallbackContext context)
    {
        GameplayUIManager.instance.OnSwapMenu(context);
    }

    /// <summary>
    /// Returns the reference to the player's PlayerInput.
    /// </summary>
    public PlayerInput GetPlayerInput()
    {
        return playerInput;
    }

    /// <summary>
    /// Returns the information about all materials collected by the character.
    /// </summary>
    public List<CollectedMaterialInfo> GetCollectedMaterialInfo()
    {
        return materialManager.collectedMaterials;
    }

    /// <summary>
    /// Return the amount of gold collected by the character.
    /// </summary>
    public int GetCollectedGold()
    {
        return goldManager.GetCurrentGold();
    }

    /// <summary>
    /// Processes the player's decision to end the stage.
    /// </summary>
    public virtual void ProcessEndOfStage()
    {
        // Gold and materials are saved before input is moved to the UI, so the end of stage window
        // already sees the saved values.
        goldManager.SaveGoldCollected();
        materialManager.SaveMaterialsCollected();
        characterStatus.isEndingStage = true;
        characterStatus.isMoving = false;
        rigidBody.velocity = Vector3.zero;
        playerInput.SwitchCurrentActionMap("UI");
    }

    /// <summary>
    /// Checks if the player is being controlled with a gamepad.
    /// </summary>
    public bool IsBeingControlledByGamepad()
    {
        return characterStatus.isBeingControlledByGamepad;
    }

    /// <summary>
    /// Checks if the player is levelling up.
    /// </summary>
    public bool IsLevelingUp()
    {
        return characterStatus.isLevelingUp;
    }

    public void PrepareForTutorial()
    {
        Time.timeScale = 0;

        playerInput.SwitchCurrentActionMap("UI");
    }

    public void FinishedTutorial()
    {
        // Like the chest path, a running level up keeps time stopped and the UI map on after a
        // tutorial closes.
        if(!characterStatus.isLevelingUp)
        {
            playerInput.SwitchCurrentActionMap("Player");

            // Resume the game
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Returns the position that the character is aiming at.
    /// </summary>
    public Vector3 GetCrosshairPosition()
    {
        // In gamepad mode the aim is the crosshair sprite's world position, not the stick
        // direction.
        if (characterStatus.isBeingControlledByGamepad)
        {
            return crosshairSprite.transform.position;
        }
        else
        {
            return mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }
    }

    public void ToggleAccessibilityOutline()
    {
        if(SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting())
        {
            accessibilityOutline.SetActive(true);
        }
        else
        {
            accessibilityOutline.SetActive(false);
        }
    }

    public virtual void ToggleAccessibilityDodgeIndicator()
    {
        if(SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
        {
            accessibilityDodgeIndicator.gameObject.SetActive(true);
        }
        else
        {
            accessibilityDodgeIndicator.gameObject.SetActive(false);
        }
    }

    public void UpdateDodgeAccessibilityIndicatorFill(float amount)
    {
        accessibilityDodgeIndicator.UpdateIndicatorFillAmount(amount);
    }

    public void UpdateDodgeAccessibilityIndicatorNumberOfUses(int amount)
    {
        accessibilityDodgeIndicator.UpdateNumberOfUses(amount);
    }

    public virtual void DefineStageStatsManager()
    {
    }

    public void IncreaseDashInvulnerabilityTime(float amount)
    {
        characterMovement.IncreaseDashInvulnerabilityTime(amount);
    }

    public void IncreaseDashSpeed(float amount)
    {
        // Dodge speed is added directly to the dodge skill object, so the increase stays for the
        // rest of the run.
        skillManager.dodgeSkill.dodgeSpeed += amount;
    }

    /// <summary>
    /// Adds a list of skills granted by an elixir to the player's active or passive skill list.
    /// </summary>
    public void AddElixirSkills(List<ElixirSkill> elixirSkills)
    {
        skillManager.AddElixirSkills(elixirSkills);
    }

    public void ToggleInvulnerability(bool isActive)
    {
        isInGobMode = isActive;
    }

    public Weapon GetCurrentWeapon() 
    {
        return characterAttack.currentWeapon;
    }

    public void IncreaseCharacterWeaponLevel()
    {
        characterAttack.IncreaseWeaponLevel();
    }

    public void DecreaseCharacterWeaponLevel()
    {
        characterAttack.DecreaseWeaponLevel();
    }
}
