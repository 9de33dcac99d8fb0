/*
 * Drives the Farmer playable character: Update runs the per-frame invulnerability timers,
 * animation and cursor facing, and FixedUpdate either moves the character normally or pushes it
 * along an active carrodrill dash. The weapon special moves (carrodrill dash, broccammer smash,
 * corntling gun) are started through the public Initiate methods, which store their parameters in
 * fields read later by the finishing and spawning methods. InitializeCharacter must run before the
 * rest works: it spawns the crop stock UI, runs the base initialization, caches the
 * FarmerCharacterAttack, applies saved watering can skills and hands the stock UI to the attack
 * component. Incoming damage passes through dash invulnerability, status flags, a consumable
 * shield and a random block roll before health is reduced. Perk flags, levels and strengths are
 * set by the Learn, Increase and Set methods and read in the damage, dash and attack paths.
 */
using System.Collections.Generic;
using Cinemachine;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Rendering;

public class Farmer : Character
{
    [Header("Components")]
    public Collider2D characterCollider;

    [Header("Skill Prefabs")]
    public SkillDamageCollider carrodrillDashCollider;

    public GameObject broccammerImpactPrefab;
    /// <summary>
    /// Spawned four times, rotated to the diagonals, when a broccammer smash has extra impacts
    /// enabled.
    /// </summary>
    public GameObject broccamerImpactTrailPrefab;
    public GameObject carrodrillEffectPrefab;
    /// <summary>
    /// Spawned when a carrodrill dash ends, only while the pumpkin aegis is equipped; it deals half
    /// the dash damage.
    /// </summary>
    public GameObject pumpkinBurstPrefab;
    /// <summary>
    /// Spawned on dash when the aegis is equipped and pumpkinPulseKnockbackStrength is positive; it
    /// deals no damage and only knocks back.
    /// </summary>
    public GameObject pumpkinPulsePrefab;
    /// <summary>
    /// Spawned on dash whenever waterTumbleSizeMultiplier is above zero, scaled by that multiplier.
    /// </summary>
    public GameObject waterBurstPrefab;

    [Header("Lack Of Cylinder Debuff")]
    public StatBuff runForTheHillsBuff;

    [Header("Effect Prefabs")]
    public StunDebuff stunDebuff;

    [Header("Skill Lists")]
    public WeaponSkillList wateringCanSkillList;

    /// <summary>
    /// Seconds of extra invulnerability after a carrodrill dash has finished moving.
    /// </summary>
    protected float jumpInvulnerabilityDelay = 0.5f;
    /// <summary>
    /// Set when a dash finishes and cleared by ProcessCarrodrillDashInvulnerability; while true
    /// DoDamageToCharacter returns before any other check.
    /// </summary>
    protected bool isInvulnerableAfterCarrodrillDash;
    protected float jumpInvulnerabilityTimer;
    protected float elapsedTime;

    //generic
    protected bool isPerformingCarrodrillDash;
    protected bool isPerformingCarrodrillCharge;
    protected bool isPerformingBroccammerSmash;
    protected bool isFiringCorntlingGun;
    protected bool isCharging;

    // carrodrill dash
    protected float dashElapsedTime;
    /// <summary>
    /// Always stored as a unit vector, so dashSpeed alone sets how fast the dash travels.
    /// </summary>
    protected Vector2 dashDirection;
    protected float dashDuration;
    protected float dashSpeed;
    /// <summary>
    /// Damage of the dash collider, also reused for the end-of-dash projectile and, halved, for the
    /// aegis pillar.
    /// </summary>
    protected int dashDamage;

    // broccammer smash
    protected int broccammerSmashDamage;
    /// <summary>
    /// The main broccammer impact uses three times this value; the trail impacts use it unchanged.
    /// </summary>
    protected float broccammerSmashKnockback;
    protected bool shouldBroccammerSmashCauseStun;
    protected GameObject broccammerSmashHitEffect;
    /// <summary>
    /// Multiplies only the main impact's local scale; the trail impacts keep their prefab size.
    /// </summary>
    protected float broccamerSizeMultiplier;
    protected bool shouldBroccammerSpawnAdditionalImpacts;

    // carrodrill dash
    protected float carrodrillEffectDuration;
    protected int carrodrillDamage;
    protected bool carrodrillDashShouldShootProjectile;
    /// <summary>
    /// Added to currentStats.critChance both for the dash collider and for the projectile spawned
    /// when the dash ends.
    /// </summary>
    protected float carrodrillCriticalBonus;
    protected GameObject carrodrillDamageEffect;
    protected float carrodrillSizeMultiplier;

    // specific skill attributes

    private FarmerCharacterAttack farmerCharacterAttack;
    private bool callAlternativeWateringCanAnimation;
    private FarmerStockSpecialUI cropStockUI;
    /// <summary>
    /// Toggled by EquipPumpkinAegis and RemovePumpkinAegis; it selects the smash animation and
    /// enables the aegis pillar and pulse.
    /// </summary>
    public bool isPumpkinAegisEquiped;
    /// <summary>
    /// Holds one instantiated copy for each catalogue skill found in the save.
    /// </summary>
    private List<WeaponSkill> currentWateringCanSkills = new List<WeaponSkill>();

    // Skill Buffs

    private bool isGrowthSpurtLearned;
    private bool isBountifulHarvestLearned;
    private bool isLuckyHarvestLearned;
    private bool isIndomitableVegetablesLearned;
    private bool isPlantingProwessLearned;
    /// <summary>
    /// Every level starts at 1 and only rises through its Increase method; nothing in this class
    /// caps them.
    /// </summary>
    private int growthSpurtLevel = 1;
    private int bountifulHarvestLevel = 1;
    private int luckyHarvestLevel = 1;
    private int indomitableVegetablesLevel = 1;
    private int plantingProwessLevel = 1;
    /// <summary>
    /// Passed to the CarrodrillEffect spawned when a dash ends.
    /// </summary>
    private float currentCarrodrillBonusPerHit;
    /// <summary>
    /// Becomes true only inside SetRunForTheHillsBuffStrength, so the buff is never applied before
    /// its copy has been set up.
    /// </summary>
    private bool runForTheHillsLearned;
    /// <summary>
    /// Zero leaves the water burst off on dash; any positive value enables it and scales it.
    /// </summary>
    private float waterTumbleSizeMultiplier;
    /// <summary>
    /// Number of weapon uses granted on each random block; zero grants none.
    /// </summary>
    private int defensiveGrowthAmount;
    /// <summary>
    /// Zero keeps the pumpkin pulse from spawning even with the aegis equipped.
    /// </summary>
    private float pumpkinPulseKnockbackStrength;

    private void OnDisable()
    {
        // Stops any playing loop sound, such as the corntling charge-up loop started by the
        // charged corntling attack, when the object is disabled.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        // The same stop on destruction, for the case where the object is destroyed without being
        // disabled first.
        soundEffectsManager.StopLoopSound();
    }

    void Awake()
    {
        // Set in Awake so the class tag is in place before InitializeCharacter runs.
        characterClass = CharacterClass.Farmer;
    }

    /// <summary>
    /// The override for Farmers will also spawn the FarmerStock UI
    /// </summary>
    /// <param name="_mainCamera"></param>
    /// <param name="postProcessVolume"></param>
    public override void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        // The stock UI is spawned before the base initialization and handed to
        // farmerCharacterAttack at the end of this method.
        cropStockUI = GameplayUIManager.instance.SpawnSpecialUI("SpecialUI/FarmerStock").GetComponent<FarmerStockSpecialUI>();
        base.InitializeCharacter(_mainCamera, postProcessVolume);

        // The as cast yields null if the attached attack component is not a FarmerCharacterAttack;
        // the loop below and the dash and smash paths all dereference it.
        farmerCharacterAttack = characterAttack as FarmerCharacterAttack;

        // Load all the buffs that this character should have according to the game save
        if (SaveStateManager.instance.IsSmithingSystemUnlocked())
        {
            // Maps each saved skillID to its saved level.
            SerializableDictionary<int, int> skillsAndLevels = SaveStateManager.instance.LoadSmithingSystemSkills(CharacterClass.Farmer);
            // The catalogue drives the loop, so saved IDs with no catalogue entry are ignored and
            // each matched entry is applied once.
            for (var i = 0; i < wateringCanSkillList.weaponSkills.Count; i++)
            {
                if (skillsAndLevels.ContainsKey(wateringCanSkillList.weaponSkills[i].skillID))
                {
                    // A cloned instance is leveled and applied, leaving the shared catalogue entry
                    // unchanged.
                    WeaponSkill tempSkill = GameObject.Instantiate(wateringCanSkillList.weaponSkills[i]);
                    tempSkill.SetSkillLevel(skillsAndLevels[wateringCanSkillList.weaponSkills[i].skillID]);
                    // Skills modify currentStats and the current weapon, so the weapon must
                    // already be in place on farmerCharacterAttack at this point.
                    tempSkill.ApplySkillEffect(currentStats, farmerCharacterAttack.currentWeapon);
                    currentWateringCanSkills.Add(tempSkill);
                }
            }
        }

        //define stun effect
        stunDebuff = GameObject.Instantiate(stunDebuff);

        // fetch shared references
        farmerCharacterAttack.cropStockUI = cropStockUI;
    }

    /// <summary>
    /// Only the special attack skill should be initially available for this character
    /// </summary> 
    protected override void InitializeActionsUI()
    {
        // Health UI first, then indicators for basic attack, special attack and dodge.
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);

        // The basic attack indicator gets false and zeros where the special attack indicator below
        // gets true and 3.
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack,
                                                        mainActionsSprites.basicAttackDisabledSprite,
                                                        mainActionsSprites.basicAttackEnabledSprite,
                                                        false,
                                                        0,
                                                        0);

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack,
                                                        mainActionsSprites.specialAttackDisabledSprite,
                                                        mainActionsSprites.specialAttackEnabledSprite,
                                                        true,
                                                        3,
                                                        0);

        // Every skill detail shown here is read through a fresh GetSpecialSkill call.
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack,
                                                            skillManager.GetSpecialSkill().skillNameLocalizedString,
                                                            skillManager.GetSpecialSkill().GetCurrentLevel(),
                                                            skillManager.GetSpecialSkill().hasMoreThanOneLevel,
                                                            skillManager.GetSpecialSkill().GetSkillDescriptionLocalizedString(),
                                                            skillManager.GetSpecialSkill().skillDamage,
                                                            skillManager.GetSpecialSkill().skillCooldown,
                                                            skillManager.GetSpecialSkill().skillID,
                                                            0);

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge,
                                                        skillManager.dodgeSkill.disabledSkillSprite,
                                                        skillManager.dodgeSkill.enabledSkillSprite,
                                                        false,
                                                        0,
                                                        0);

        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge,
                                                            skillManager.dodgeSkill.skillNameLocalizedString,
                                                            skillManager.dodgeSkill.GetCurrentLevel(),
                                                            skillManager.dodgeSkill.hasMoreThanOneLevel,
                                                            skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(),
                                                            skillManager.dodgeSkill.skillDamage,
                                                            skillManager.dodgeSkill.skillCooldown,
                                                            skillManager.dodgeSkill.skillID,
                                                            0);
    }

    /// <summary>
    /// This method initializes the information on the info panel, which is shown on the right of the screen Called also after loading screens.  This one is used
    /// mostly to show the information related to the health, but in the future will also show basic stats of the character.
    /// </summary>
    protected override void InitializeStatPanel()
    {
        // Weapon damage starts at 0; critical chance, block chance and revive count come from
        // currentStats, and the rest from saved buff info.
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, 0);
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

    void Update()
    {
        // Nothing runs per frame until the character is initialized, which keeps the managers used
        // below from being touched before setup.
        if (!isInitialized)
        {
            return;
        }
        // Event and level-up invulnerability are processed, then animation and facing, then the
        // hurt timer, and the post-dash timer last.
        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();
        ProcessAfterLevelUpInvulnerability();

        hurtManager.ProcessInvulnerability();

        ProcessCarrodrillDashInvulnerability();
    }

    private void ProcessCarrodrillDashInvulnerability()
    {
        if (isInvulnerableAfterCarrodrillDash)
        {
            // The timer only advances once the dash movement has ended, so the window is measured
            // from the end of the dash rather than its start.
            if (!isPerformingCarrodrillDash)
            {
                jumpInvulnerabilityTimer += Time.deltaTime;
                // At 60 frames per second each frame adds about 0.0167 s, so the window closes
                // after roughly 30 frames past 0.5 s.
                if (jumpInvulnerabilityTimer > jumpInvulnerabilityDelay)
                {
                    jumpInvulnerabilityTimer = 0;
                    isInvulnerableAfterCarrodrillDash = false;
                    // This clears the invulnerable flag that InitiateCarrodrillDash set at the
                    // start of the dash.
                    characterStatus.isInvulnerable = false;
                }
            }
        }
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        // Input is only forwarded; the movement component applies it in FixedUpdate through Move.
        characterMovement.OnMove(context);
    }

    void FixedUpdate()
    {
        if (!isInitialized)
        {
            return;
        }
        // During a dash the velocity is set directly and normal movement is skipped, so steering
        // input has no effect until the dash ends.
        if (isPerformingCarrodrillDash)
        {
            ApplyDashMovement();
        }
        else
        {
            characterMovement.Move();
        }
    }

    /// <summary>
    /// The process of deciding how much damage the character will take should be as follows:
    /// 
    /// First, if the character is hurt, dashing or dead, damage cannot be dealt to it.
    /// Then, if the character has any shield up or is invulnerable, damage does not apply.
    /// Then if it has block chance, check it first and if it blocks, applies only knockback,
    /// and the attack is not processed.
    /// Then, damage is removed from the health, and applies the vignette effect.
    /// </summary>
    /// <param name="amount"></param>
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Dash and post-dash invulnerability are checked first, ahead of the shared status checks
        // below.
        if (isInvulnerableAfterCarrodrillDash || isPerformingCarrodrillDash)
        {
            return;
        }
        // Any of these flags discards the hit entirely: no knockback, no sound and no hurt state.
        if (characterStatus.isDead ||
            characterStatus.isHurt ||
            characterStatus.isDashing ||
            isInGobMode ||
            characterStatus.isInvulnerable ||
            characterJustLeveledUp ||
            characterMovement.isInvulnerableAfterDash)
        {
            return;
        }

        // A shield absorbs one hit: it is removed, knockback still applies and the hit counts as
        // blocked, and the random block roll is skipped.
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        bool blockedDamage = false;

        if (currentStats.blockChance > 0)
        {
            // With blockChance 0.25, a roll of 0.2 blocks and a roll of 0.3 takes damage; a chance
            // of zero never rolls.
            blockedDamage = Random.Range(0f, 1f) < currentStats.blockChance;
        }

        if (blockedDamage)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();
            StageStatsManager.instance.IncreaseTimesBlocked(1);
            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;

            // A block grants weapon uses only when Defensive Growth has a positive amount.
            if (defensiveGrowthAmount > 0)
            {
                farmerCharacterAttack.IncreaseWeaponUses(defensiveGrowthAmount);
            }
        }
        else
        {
            // Health is reduced first and the remaining value decides between the hurt branch and
            // the death branch.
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

                // The buff is applied only on surviving hits; blocked hits and fatal hits never
                // trigger it.
                if (runForTheHillsLearned)
                {
                    statusEffectManager.ApplyStatusEffect(runForTheHillsBuff);
                }
            }
            else
            {
                // A fatal hit plays the hurt sound but applies no knockback, hurt state or
                // vignette before ProcessDeath.
                soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                ProcessDeath();
            }
        }
    }

    /// <summary>
    /// This method deals damage to the character regardless of the invincibility or damage multiplier status.  It was created with the source event of
    /// the 2.0 car crash, but might be useful for other cases as well.  
    /// </summary>
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Only dead, hurt and gob mode stop this damage; dash invulnerability, the invulnerable
        // flag, level-up grace and block chance are all ignored.
        if (characterStatus.isDead ||
            characterStatus.isHurt ||
            isInGobMode)
        {
            return;
        }

        // A shield still absorbs unavoidable damage in the same way as normal damage.
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        // Past the shield, the hurt and death handling matches the non-blocked branch of
        // DoDamageToCharacter.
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

            if (runForTheHillsLearned)
            {
                statusEffectManager.ApplyStatusEffect(runForTheHillsBuff);
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
            ProcessDeath();
        }
    }


    /// <summary>
    /// Stores every dash parameter in fields, because FixedUpdate moves the dash and
    /// FinishCarrodrillDash reads them later; resetting jumpInvulnerabilityTimer starts the
    /// post-dash window from zero.
    /// </summary>
    public void InitiateCarrodrillDash(float duration, Vector2 direction, int skillDamage, float knockbackStrength, GameObject damageEffect, float _dashSpeed, float criticalHitBonus, bool shouldShotThrust, float carrodrillDuration, float sizeMuliplier, float damageBonusPerHit)
    {
        dashElapsedTime = 0;
        dashDamage = skillDamage;
        jumpInvulnerabilityTimer = 0;
        carrodrillCriticalBonus = criticalHitBonus;
        carrodrillDashShouldShootProjectile = shouldShotThrust;
        carrodrillDamageEffect = damageEffect;
        carrodrillEffectDuration = carrodrillDuration;
        carrodrillSizeMultiplier = sizeMuliplier;
        currentCarrodrillBonusPerHit = damageBonusPerHit;
        // Crit chance is the base stat plus the bonus; for example 0.1 plus 0.15 gives 0.25. The
        // knockback strength goes only to this collider, while the end-of-dash projectile gets 0.
        carrodrillDashCollider.SetAttributes(dashDamage, knockbackStrength, currentStats.critChance + carrodrillCriticalBonus, carrodrillDamageEffect, true);

        for (var i = 0; i < farmerCharacterAttack.currentWeapon.statusEffects.Count; i++)
        {
            // Each effect is paired with the chance at the same index, so the chance list must be
            // at least as long as the effect list.
            carrodrillDashCollider.SetStatusEffect(farmerCharacterAttack.currentWeapon.statusEffects[i],
                                                farmerCharacterAttack.currentWeapon.chancesToApplyStatus[i],
                                                false);
        }

        for (var i = 0; i < farmerCharacterAttack.currentWeapon.afterDamageStatusEffects.Count; i++)
        {
            // Same pairing for effects applied after damage, flagged true.
            carrodrillDashCollider.SetStatusEffect(farmerCharacterAttack.currentWeapon.afterDamageStatusEffects[i],
                                                farmerCharacterAttack.currentWeapon.chancesToApplyStatusAfterDamage[i],
                                                true);
        }

        // Going through the angle turns any non-zero direction into a unit vector: (0, 2) gives 90
        // degrees and then (0, 1). A zero vector gives Atan2(0, 0) = 0, so the dash heads along
        // +x.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Vector3 correctedMousePos = new Vector3(this.transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad),
                                          this.transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad), 0);
        dashDirection = (correctedMousePos - this.transform.position).normalized;
        dashDuration = duration;
        dashSpeed = _dashSpeed;

        // Faces the sprite by the sign of localScale.x; a perfectly vertical dash, with x at 0,
        // faces left.
        if (dashDirection.x > 0)
        {
            this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x),
                            this.transform.localScale.y, this.transform.localScale.z);
        }
        else
        {
            this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * -1,
                            this.transform.localScale.y, this.transform.localScale.z);
        }

        // The character is immobilized and invulnerable, its velocity is cleared, the damage
        // collider is activated and the dash animation restarts from frame 0.
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        characterStatus.isInvulnerable = true;
        rigidBody.velocity = Vector2.zero;
        isPerformingCarrodrillDash = true;
        carrodrillDashCollider.gameObject.SetActive(true);
        animator.Play("CarrodrillDash", 0, 0);
    }

    protected void ApplyDashMovement()
    {
        // Called from FixedUpdate, so Time.deltaTime is the fixed step there; the distance covered
        // is about dashSpeed times dashDuration, for example 20 times 0.3 gives 6 units.
        dashElapsedTime += Time.deltaTime;
        if (dashElapsedTime < dashDuration)
        {
            rigidBody.velocity = new Vector2(dashSpeed * dashDirection.x, dashSpeed * dashDirection.y);
        }
        else
        {
            // The fixed step that reaches the duration finishes the dash and does not push the
            // character.
            FinishCarrodrillDash();
        }
    }

    protected void FinishCarrodrillDash()
    {
        // The projectile spawns where the dash ended and travels along dashDirection.
        if (carrodrillDashShouldShootProjectile)
        {
            GameObject earthSpikesGameObject = GameObject.Instantiate(carrodrillEffectPrefab, this.transform.position, Quaternion.identity);
            CarrodrillEffect carrodrillEffect = earthSpikesGameObject.GetComponent<CarrodrillEffect>();
            carrodrillEffect.DefineParameters(carrodrillEffectDuration, this.transform, dashDamage, 0, currentStats.critChance + carrodrillCriticalBonus, carrodrillDamageEffect, true, carrodrillSizeMultiplier, true, true, dashDirection, currentCarrodrillBonusPerHit);
        }

        isPerformingCarrodrillDash = false;
        dashElapsedTime = 0;
        rigidBody.velocity = Vector2.zero;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        // The invulnerable flag stays on after movement ends; the post-dash window in Update
        // clears it after jumpInvulnerabilityDelay.
        isInvulnerableAfterCarrodrillDash = true;
        farmerCharacterAttack.FinishAttackAnimation();

        carrodrillDashCollider.gameObject.SetActive(false);

        // Called at every dash end; the method itself checks whether the aegis is equipped.
        SpawnPumpkinAegisCarrodrillEnergyPillar(dashDamage);
    }

    public void SpawnPumpkinAegisCarrodrillEnergyPillar(int damage)
    {
        if (isPumpkinAegisEquiped)
        {
            GameObject pumpkinAegisBagParticles = GameObject.Instantiate(pumpkinBurstPrefab,
                                                    this.transform.position,
                                                    Quaternion.identity);

            HolyPillar pumpkinAegisBurst = pumpkinAegisBagParticles.GetComponent<HolyPillar>();

            // Integer division rounds down, so 25 dash damage gives a pillar dealing 12.
            pumpkinAegisBurst.DefineParameters(damage / 2, 5f, currentStats.critChance);
        }
    }

    /// <summary>
    /// Only stores parameters and starts the animation; the stored values are read later by
    /// SpawnBroccammerImpactPrefab.
    /// </summary>
    public void InitiateBroccammerSmash(int damage, float knockbackStength, GameObject hitEffect, bool shouldCauseStun, float sizeMultiplier, bool shouldSpawnExtraImpacts)
    {
        broccammerSmashDamage = damage;
        broccammerSmashKnockback = knockbackStength;
        broccammerSmashHitEffect = hitEffect;
        shouldBroccammerSmashCauseStun = shouldCauseStun;
        broccamerSizeMultiplier = sizeMultiplier;
        shouldBroccammerSpawnAdditionalImpacts = shouldSpawnExtraImpacts;

        characterStatus.isInSpecialAnimation = true;
        isPerformingBroccammerSmash = true;

        // The aegis switches the smash to its shield animation variant.
        if (!isPumpkinAegisEquiped)
        {
            animator.Play("BroccammerAttack3", 0, 0);
        }
        else
        {
            animator.Play("BroccammerAttackShield", 0, 0);
        }
    }

    private void SpawnBroccammerImpactPrefab()
    {
        GameObject broccammerBagParticles = GameObject.Instantiate(broccammerImpactPrefab,
                                                                this.transform.position,
                                                                Quaternion.identity);

        HolyPillar broccammerImpact = broccammerBagParticles.GetComponent<HolyPillar>();

        // Knockback is tripled for the main impact, for example 2 becomes 6.
        broccammerImpact.DefineParameters(broccammerSmashDamage, broccammerSmashKnockback * 3f, currentStats.critChance, broccammerSmashHitEffect);

        if (shouldBroccammerSmashCauseStun)
        {
            // The stun is attached with a chance of 1, ahead of the weapon's own status effects.
            broccammerImpact.skillDamageCollider.SetStatusEffect(stunDebuff, 1f, false);
        }

        for (var i = 0; i < farmerCharacterAttack.currentWeapon.statusEffects.Count; i++)
        {
            broccammerImpact.skillDamageCollider.SetStatusEffect(farmerCharacterAttack.currentWeapon.statusEffects[i],
                                                farmerCharacterAttack.currentWeapon.chancesToApplyStatus[i],
                                                false);
        }

        for (var i = 0; i < farmerCharacterAttack.currentWeapon.afterDamageStatusEffects.Count; i++)
        {
            // Weapon after-damage effects are paired with chances by index, as in the dash setup.
            broccammerImpact.skillDamageCollider.SetStatusEffect(farmerCharacterAttack.currentWeapon.afterDamageStatusEffects[i],
                                                farmerCharacterAttack.currentWeapon.chancesToApplyStatusAfterDamage[i],
                                                true);
        }

        broccammerImpact.transform.localScale *= broccamerSizeMultiplier;

        if (shouldBroccammerSpawnAdditionalImpacts)
        {
            // The four trails are rotated 45, 135, 225 and 315 degrees, one along each diagonal.
            for (var i = 0; i < 4; i++)
            {
                GameObject broccammerBagParticles2 = GameObject.Instantiate(broccamerImpactTrailPrefab,
                                                        this.transform.position,
                                                        Quaternion.identity);

                BroccamerImpactTrail broccammerImpact2 = broccammerBagParticles2.GetComponent<BroccamerImpactTrail>();

                broccammerImpact2.DefineParameters(broccammerSmashDamage, broccammerSmashKnockback, currentStats.critChance);

                broccammerImpact2.transform.eulerAngles = new Vector3(0, 0, 45 + (90 * i));
            }
        }
    }

    /// <summary>
    /// Clears the attack and special-animation flags and lets the attack component finish its
    /// animation; OnDash calls it to cancel a smash.
    /// </summary>
    private void FinishBroccamerSmash()
    {
        farmerCharacterAttack.FinishAttackAnimation();
        characterStatus.isAttacking = false;
        isPerformingBroccammerSmash = false;
        characterStatus.isInSpecialAnimation = false;
    }

    public override void OnDash(InputAction.CallbackContext context)
    {
        // check if the action performed is valid
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing && !isPerformingCarrodrillDash)
        {
            // Dashing cancels the corntling gun: FinishCorntlingGunAttack stops its loop sound and
            // clears its flags, and the continuous attack is stopped.
            if (isFiringCorntlingGun)
            {
                isFiringCorntlingGun = false;
                characterStatus.isInSpecialAnimation = false;
                FinishCorntlingGunAttack();
                farmerCharacterAttack.StopContinuousAttack();
            }

            if (isPerformingBroccammerSmash)
            {
                isPerformingBroccammerSmash = false;
                characterStatus.isInSpecialAnimation = false;
                FinishBroccamerSmash();
            }

            // Any skill still charging is released before the dash.
            if (currentSkillBeingCharged != null)
            {
                ReleasedSkillCharge();
            }

            // After these cancellations, any special animation still running blocks the dash and
            // the extra effects below.
            if (characterStatus.isInSpecialAnimation)
            {
                return;
            }

            if (waterTumbleSizeMultiplier > 0)
            {
                GameObject waterBagParticles = GameObject.Instantiate(waterBurstPrefab,
                                                        this.transform.position,
                                                        Quaternion.identity);

                WaterPillar waterImpact = waterBagParticles.GetComponent<WaterPillar>();
                // The water burst uses the special skill's damage with zero knockback, and its
                // collider ID is set to -1.
                waterImpact.DefineParameters(skillManager.GetSpecialSkill().skillDamage, 0, currentStats.critChance);
                waterImpact.skillDamageCollider.skillID = -1;

                waterImpact.transform.localScale *= waterTumbleSizeMultiplier;
            }

            if (isPumpkinAegisEquiped && pumpkinPulseKnockbackStrength > 0)
            {
                GameObject burstParticles = GameObject.Instantiate(pumpkinPulsePrefab,
                                                        this.transform.position,
                                                        Quaternion.identity);

                HolyPillar aegisImpact = burstParticles.GetComponent<HolyPillar>();

                // The pulse deals no damage and has no crit chance; it only knocks back with the
                // stored strength.
                aegisImpact.DefineParameters(0, pumpkinPulseKnockbackStrength, 0);
            }

            // The water burst and pumpkin pulse spawn at the starting position before the dash
            // moves the character.
            characterMovement.PerformDash();
        }
    }

    public void InitiateCorntlingGunAttack(bool isChargedVersion)
    {
        // Both versions set the firing, special-animation and attacking flags; the charged version
        // also stops the character and starts the charge-up loop sound.
        if (!isChargedVersion)
        {
            isFiringCorntlingGun = true;
            characterStatus.isInSpecialAnimation = true;
            characterStatus.isAttacking = true;
            animator.Play("CorntlingGunAttack");
        }
        else
        {
            isFiringCorntlingGun = true;
            characterStatus.isInSpecialAnimation = true;
            characterStatus.isAttacking = true;
            rigidBody.velocity = Vector2.zero;
            animator.Play("CorntlingGunShieldCharge");
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Agriana/Corntling_chargeup");
        }
    }

    public void FinishCorntlingGunAttack()
    {
        // Stopping the loop sound here ends the charge-up sound started by the charged version.
        soundEffectsManager.StopLoopSound();
        isFiringCorntlingGun = false;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isAttacking = false;
    }

    public void EquipPumpkinAegis()
    {
        // The animator float acts as a 1/0 flag that selects the shield animation variants.
        animator.SetFloat("hasPumpkinShield", 1);
        isPumpkinAegisEquiped = true;
        farmerCharacterAttack.EquipPumpkinAegis();
    }

    public void RemovePumpkinAegis()
    {
        animator.SetFloat("hasPumpkinShield", 0);
        isPumpkinAegisEquiped = false;
        farmerCharacterAttack.RemovePumpkinAegis();
    }

    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        // The base handler runs first; the special skill is then used only on the performed phase
        // of the input.
        base.OnSpecialSkill(context);
        if (context.performed)
        {
            skillManager.UseSpecialSkill(false);
        }
    }

    /// <summary>
    /// Learning only sets a flag; the level stays at 1 until its Increase method is called, and the
    /// Is and Get accessors expose both.
    /// </summary>
    public void LearnGrowthSpurt()
    {
        isGrowthSpurtLearned = true;
    }

    public bool IsGrowthSpurtLearned()
    {
        return isGrowthSpurtLearned;
    }

    /// <summary>
    /// Each call adds one level with no upper bound.
    /// </summary>
    public void IncreaseGrowthSpurtLevel()
    {
        growthSpurtLevel++;
    }

    public int GetGrowthSpurtLevel()
    {
        return growthSpurtLevel;
    }

    public void LearnBountifulHarvest()
    {
        isBountifulHarvestLearned = true;
    }

    public bool IsBountifulHarvestLearned()
    {
        return isBountifulHarvestLearned;
    }

    public void IncreaseBountifulHarvestLevel()
    {
        bountifulHarvestLevel++;
    }

    public int GetBountifulHarvestLevel()
    {
        return bountifulHarvestLevel;
    }

    public void LearnLuckyHarvest()
    {
        isLuckyHarvestLearned = true;
    }

    public bool IsLuckyHarvestLearned()
    {
        return isLuckyHarvestLearned;
    }

    public void IncreaseLuckyHarvestLevel()
    {
        luckyHarvestLevel++;
    }

    public int GetLuckyHarvestLevel()
    {
        return luckyHarvestLevel;
    }

    public void IncreaseFarmerStock()
    {
        // The stock is capped at 4; calls made at the cap are ignored.
        if (cropStockUI.GetCurrentStockSize() < 4)
        {
            cropStockUI.IncreaseStock();
        }
    }

    public void LearnIndomitableVegetables()
    {
        isIndomitableVegetablesLearned = true;
    }

    public bool IsIndomitableVegetablesLearned()
    {
        return isIndomitableVegetablesLearned;
    }

    public void IncreaseIndomitableVegetablesLevel()
    {
        indomitableVegetablesLevel++;
    }

    public int GetIndomitableVegetablesLevel()
    {
        return indomitableVegetablesLevel;
    }

    public void LearnPlantingProwess()
    {
        isPlantingProwessLearned = true;
    }

    public bool IsPlantingProwessLearned()
    {
        return isPlantingProwessLearned;
    }

    public void IncreasePlantingProwessLevel()
    {
        plantingProwessLevel++;
    }

    public int GetPlantingProwessLevel()
    {
        return plantingProwessLevel;
    }

    public override int GetPlayerWeaponDamage(bool withoutBuffs = false)
    {
        // The null check reads the cached farmerCharacterAttack while the returns read
        // characterAttack, which refer to the same object after the cast in InitializeCharacter.
        if (farmerCharacterAttack.currentWeapon != null)
        {
            if (withoutBuffs)
            {
                return characterAttack.currentWeapon.GetWeaponDamageWithoutBuffs();
            }
            else
            {
                return characterAttack.currentWeapon.weaponDamage;
            }
        }
        else
        {
            // With no weapon equipped, the special skill's damage is reported as the weapon
            // damage.
            return skillManager.GetSpecialSkill().skillDamage;
        }
    }

    public void SetRunForTheHillsBuffStrength(float amount)
    {
        runForTheHillsLearned = true;
        // Each call clones the current buff, so a repeated call copies the previous copy and then
        // overwrites its strength; the duration is always 10 seconds.
        runForTheHillsBuff = GameObject.Instantiate(runForTheHillsBuff);
        runForTheHillsBuff.effectStrength = amount;
        runForTheHillsBuff.effectDuration = 10f;
        runForTheHillsBuff.hasDuration = true;
    }

    public void SetWaterTumbleSizeMultiplier(float amount)
    {
        // Zero turns the water burst on dash off.
        waterTumbleSizeMultiplier = amount;
    }

    public void SetDefensiveGrowthAmount(int amount)
    {
        // Zero turns off the weapon-use gain on block.
        defensiveGrowthAmount = amount;
    }

    public void SetPumpkinPulseKnockbackStrength(float knockback)
    {
        // Zero turns the pumpkin pulse on dash off.
        pumpkinPulseKnockbackStrength = knockback;
    }
}
