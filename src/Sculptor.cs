/*
 * Controls the Sculptor player character: per-frame invulnerability, aiming and a chain-reaction
 * cooldown timer, physics-step movement, dash and special-skill input, and incoming damage. A hit
 * goes through state checks, a shield, a random block roll and then health loss. Learned perks
 * spawn a marble impact on a rolled block or a wood impact when hurt, both through
 * SpawnSculptReaction. The perk flags and the cooldown and chisel helpers are read by the collider
 * classes. The Learn and Set methods turn perks on, and the maneuver setter also configures the
 * dash collider.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;

public class Sculptor : Character
{
    public GameObject sculptImpactBlockReactionPrefab;
    public GameObject sculptImpactDamageReactionPrefab;
    public SculptorDashCollider dashCollider;
    public bool marblePathChosen;
    public bool materialPathChosen;

    public bool sculptChainReactionLearned;
    /// <summary>
    /// Seconds the chain reaction stays blocked after StartSculptChainReactionCooldown is called.
    /// </summary>
    float scultpChainReactionCooldown = 1f;
    bool sculptChainReactionIsOnCooldown;
    float sculptChainReactionElapsedTime;
    public bool volatileStatuesLearned;

    // Marble
    bool marbleDefenseLearned;
    /// <summary>
    /// Multiplies weapon damage for the block reaction; SetMarbleDefenseDamageMultiplier replaces
    /// it.
    /// </summary>
    float marbleDefenseDamageMultiplier = 2f;
    public bool stunningDebrisLearned;

    // Wood
    bool splinterReactionLearned;
    float splinterReactionDamageMultiplier = 2f;
    public bool splinterPlagueLearned;

    // Sculpting Maneuvers
    bool sculptingManeuverLearned;
    int sculptingManeuverStatueAmount = 1;
    bool sculptReactionCanSculptStatues;

    void Awake()
    {
        // This is set in Awake, before any Start runs, so characterClass checks and casts to
        // Sculptor elsewhere succeed.
        characterClass = CharacterClass.Sculptor;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {  
        // Nothing runs before the character is initialized, including the chain-reaction timer.
        if (!isInitialized) { return; }

        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();
        ProcessAfterLevelUpInvulnerability();
        hurtManager.ProcessInvulnerability();

        // Time builds up each frame. With a cooldown of 1, the flag clears on the first frame
        // after more than one second.
        if (sculptChainReactionIsOnCooldown)
        {
            sculptChainReactionElapsedTime += Time.deltaTime;
            if (sculptChainReactionElapsedTime > scultpChainReactionCooldown)
            {
                sculptChainReactionIsOnCooldown = false;
            }
        }
    }

    public void StartSculptChainReactionCooldown()
    {
        sculptChainReactionIsOnCooldown = true;
        // Resetting the elapsed time makes every new start wait the full cooldown.
        sculptChainReactionElapsedTime = 0f;
    }

    public bool IsSculptReactionOnCooldown()
    {
        return sculptChainReactionIsOnCooldown;
    }

    private void FixedUpdate()
    {
        if (!isInitialized) { return; }
        characterMovement.Move();
    }

    public override void OnDash(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (!characterMovement.IsDashOnCooldown() && !characterStatus.isDashing)
            {
                // A skill still being charged is released before the dash starts.
                if (currentSkillBeingCharged != null)
                {
                    ReleasedSkillCharge();
                }

                if (sculptingManeuverLearned)
                {
                    // Resets the dash collider's statue count, so each dash can sculpt up to the
                    // limit again.
                    dashCollider.InitializeDash();
                }

                characterMovement.PerformDash();
            }
        }
    }

    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        // The base handler always runs, but the special skill is used only in the performed phase.
        base.OnSpecialSkill(context);
        if (context.performed)
        {
            skillManager.UseSpecialSkill(false);
        }
    }

    override protected void InitializeActionsUI()
    {
        GameplayUIManager.instance.InitializeHealthUI(currentStats.health);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, mainActionsSprites.basicAttackDisabledSprite, mainActionsSprites.basicAttackEnabledSprite, false);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, characterAttack.currentWeapon.GetWeaponNameLocalizedString(), 
                                                            characterAttack.currentWeapon.weaponLevel, true, characterAttack.currentWeapon.GetWeaponDescriptionLocalizedString(), 
                                                            characterAttack.currentWeapon.weaponDamage, characterAttack.currentWeapon.weaponAttackSpeed, 
                                                            characterAttack.currentWeapon.GetWeaponID());
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, mainActionsSprites.specialAttackDisabledSprite, mainActionsSprites.specialAttackEnabledSprite, true, 2);
        // The damage shown for the special attack is twice the skill's skillDamage.
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, skillManager.GetSpecialSkill().skillNameLocalizedString, 
                                                            skillManager.GetSpecialSkill().GetCurrentLevel(), skillManager.GetSpecialSkill().hasMoreThanOneLevel, 
                                                            skillManager.GetSpecialSkill().GetSkillDescriptionLocalizedString(), skillManager.GetSpecialSkill().skillDamage * 2, 
                                                            skillManager.GetSpecialSkill().skillCooldown, skillManager.GetSpecialSkill().skillID);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.disabledSkillSprite, skillManager.dodgeSkill.enabledSkillSprite, false);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, skillManager.dodgeSkill.skillNameLocalizedString,
                                                            skillManager.dodgeSkill.GetCurrentLevel(), skillManager.dodgeSkill.hasMoreThanOneLevel, 
                                                            skillManager.dodgeSkill.GetSkillDescriptionLocalizedString(), skillManager.dodgeSkill.skillDamage, 
                                                            skillManager.dodgeSkill.skillCooldown, skillManager.dodgeSkill.skillID);
    }

    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Any of these states ignores the hit completely: no damage, knockback or reaction.
        if (characterStatus.isDead || characterStatus.isHurt || characterStatus.isDashing || isInGobMode || characterStatus.isInvulnerable || characterJustLeveledUp || characterMovement.isInvulnerableAfterDash)
        {
            return;
        }

        // The shield absorbs the hit: it is removed and the hit counts as a block. There is no
        // health loss, no block roll and no marble defense reaction.
        if(statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }
        
        // Process player block
        bool isAbleToBlock = false;

        // With blockChance 0.25, about one hit in four is blocked. A chance of 0 or less skips the
        // roll.
        if (currentStats.blockChance > 0)
        {
            // Process block
            isAbleToBlock = Random.Range(0f, 1f) < currentStats.blockChance ? true : false;
        }

        if (isAbleToBlock)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();
            StageStatsManager.instance.IncreaseTimesBlocked(1);
            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");

            // Sculptor Custom
            if (marbleDefenseLearned)
            {
                // Marble defense reacts only to rolled blocks, not to shield blocks.
                SpawnSculptReaction(marbleDefenseDamageMultiplier, true, sculptReactionCanSculptStatues);
            }

            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            return;
        }

        healthManager.DecreaseHealth(amount);

        // If the player survives: hurt reactions, the optional wood reaction, knockback and hurt
        // state. Otherwise, death handling runs without knockback.
        if (healthManager.GetCurrentHealth() > 0)
        {
            FoodSystemManager.instance.ReactToPlayerHurt();
            ElixirSystemManager.instance.ReactToPlayerHurt();
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            // Sculptor Custom
            if (splinterReactionLearned)
            {
                SpawnSculptReaction(splinterReactionDamageMultiplier, false, sculptReactionCanSculptStatues);
            }

            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;
            hurtManager.ApplyVignetteEffect();
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
        ProcessDeath();
    }

    /// <summary>
    /// Like DoDamageToCharacter, but it ignores dashing, invulnerability, level-up protection and
    /// the block roll. A shield still absorbs the hit.
    /// </summary>
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        if (characterStatus.isDead || characterStatus.isHurt || isInGobMode)
        {
            return;
        }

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

            // Sculptor Custom
            if (splinterReactionLearned)
            {
                SpawnSculptReaction(splinterReactionDamageMultiplier, false, sculptReactionCanSculptStatues);
            }

            ApplyKnockback(damageOriginPosition, knockbackStrength);

            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;
            hurtManager.ApplyVignetteEffect();
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
        ProcessDeath();
    }

    public int GetChiselImpactLevel()
    {
        // The current weapon must be a Chisel; otherwise the as-cast gives null and the call
        // throws.
        return (characterAttack.currentWeapon as Chisel).GetChiselImpactLevel();
    }

    public float GetChiselImpactKnockback()
    {
        return (characterAttack.currentWeapon as Chisel).GetChiselImpactKnockback();
    }

    public void LearnSculptChainReaction()
    {
        sculptChainReactionLearned = true;
    }

    public void LearnVolatileStatues()
    {
        volatileStatuesLearned = true;
    }

    public void LearnStunningDebris()
    {
        stunningDebrisLearned = true;
    }

    public void LearnSplinterPlague()
    {
        splinterPlagueLearned = true;
    }

    public int GetMarbleMasteryLevel()
    {
        // Returns 0 when no skill with this ID is held; otherwise it returns that skill's level.
        CharacterSkill marbleMastery = skillManager.GetSkillByID(37);

        if(marbleMastery == null)
        {
            return 0;
        }

        return marbleMastery.GetCurrentLevel();
    }

    /// <summary>
    /// Damage is the weapon damage times the multiplier, rounded up. For example, 7 times 2.0 gives
    /// 14, which SculptImpact quadruples to 56. Both kinds use impact level 1, knockback 2, a
    /// random pitch count from 0 to 4, the chain-reaction flag, skill ID -1 and no crit or size
    /// bonus.
    /// </summary>
    protected void SpawnSculptReaction(float damageMultiplier, bool isMarbleImpact, bool canSculptStatues = false)
    {
        if(isMarbleImpact)
        {
            // Spawned 0.16 units above the player's position.
            GameObject sculptImpactReaction = Instantiate(sculptImpactBlockReactionPrefab, new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), Quaternion.identity);
            SculptImpact sculptImpact = sculptImpactReaction.GetComponent<SculptImpact>();

            sculptImpact.DefineParameters(Mathf.CeilToInt((characterAttack.currentWeapon.weaponDamage * damageMultiplier)),
                                            currentStats.critChance,
                                            1,
                                            2f, Random.Range(0, 5), true, -1, 0, 0, 1);
        }
        else
        {
            GameObject sculptImpactReaction = Instantiate(sculptImpactDamageReactionPrefab, new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), Quaternion.identity);
            SculptImpact sculptImpact = sculptImpactReaction.GetComponent<SculptImpact>();

            sculptImpact.DefineParameters(Mathf.CeilToInt((characterAttack.currentWeapon.weaponDamage * damageMultiplier)),
                                            currentStats.critChance,
                                            1,
                                            2f, Random.Range(0, 5), true, -1, 0, 0, 1);
        }
            
    }

    public void SetMarbleDefenseDamageMultiplier(float damageMultiplier)
    {
        // Setting a multiplier also learns the perk; no separate learn call exists for it.
        marbleDefenseLearned = true;
        marbleDefenseDamageMultiplier = damageMultiplier;
    }

    public void SetSplinterReactionDamageMultiplier(float damageMultiplier)
    {
        splinterReactionLearned = true;
        splinterReactionDamageMultiplier = damageMultiplier;
    }

    public void SetSculptingManeuverStatueAmount(int statueAmount)
    {
        // Turns on the dash reset in OnDash and gives the dash collider its per-dash limit.
        sculptingManeuverLearned = true;
        sculptingManeuverStatueAmount = statueAmount;
        dashCollider.SetParameters(sculptingManeuverStatueAmount);
    }
}
