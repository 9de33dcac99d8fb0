/*
 * Runs the Alchemist player character: each frame it ticks invulnerability timers, turns toward
 * the cursor and fires the Concoct special when auto mode is on, while movement runs in the
 * physics step. Incoming damage passes through status gates, then a one-hit shield, a random block
 * roll, and finally health loss or death. Concoct and Forbidden Experiment both immobilize the
 * character and set invulnerability flags when started; their finishing methods release movement,
 * and the invulnerability timers end the protection. Shared state links the parts: learned flags
 * and levels of passive skills, the Thirst for Revenge bonus already added to stats, residue usage
 * counters and the one-shot Vengeful Strike crit bonus.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public class Alchemist : Character
{
    [Header("Status")]
    [SerializeField] protected bool thirstForRevengeLearned;
    [SerializeField] protected bool eurekaLearned;
    [SerializeField] protected bool maladyIntensifierLearned;
    [SerializeField] protected bool miraculousRegenerationLearned;
    [SerializeField] protected bool reactiveResidueLearned;
    /// <summary>
    /// Passive levels start at 1 and only change through their Increase methods; Eureka's level
    /// sets its buff strength there.
    /// </summary>
    [SerializeField] protected int thirstForRevenge = 1;
    [SerializeField] protected int eurekaLevel = 1;
    [SerializeField] protected int maladyIntensifierLevel = 1;
    [SerializeField] protected int miraculousRegenerationLevel = 1;
    /// <summary>
    /// Usage counters for Reactive Residue; each climbs to 5, then resets and activates its residue
    /// object.
    /// </summary>
    [SerializeField] protected int currentIncendiaryCompoundUses = 0;
    [SerializeField] protected int currentNoxiousMiasmaUses = 0;
    [SerializeField] protected int currentSappingManusUses = 0;
    [SerializeField] protected int currentVoltaicSphereUses = 0;
    /// <summary>
    /// Set by UnlockConcoct, cleared by LockConcoct and when the special is used, so one unlock
    /// gives one Concoct.
    /// </summary>
    protected bool canUseConcoct = false;
    protected bool isUsingConcoct = false;
    /// <summary>
    /// While this or the experiment flag is true, DoDamageToCharacter ignores all hits; a timer
    /// clears it after 2.6 seconds.
    /// </summary>
    protected bool isInvulnerableAfterConcoct = false;
    protected float concoctInvulnerabilityTimer;
    protected float concoctInvulnerabilityDelay = 2.6f;
    protected bool isInvulnerableAfterExperiment = false;
    protected float experimentInvulnerabilityTimer;
    protected float experimentInvulnerabilityDelay = 2.6f;
    /// <summary>
    /// Drives ProcessConcoctTimer, which releases the character after the 1.32 second serve
    /// animation.
    /// </summary>
    protected float serveAnimationTimer;
    protected float serveAnimationDuration = 1.32f;
    /// <summary>
    /// Heals counted toward the next Miraculous Regeneration trigger.
    /// </summary>
    protected int heartsCollected = 0;
    /// <summary>
    /// Damage bonus per missing health point; with max 10 and current 6 the bonus is 4 × 0.05 =
    /// 0.2.
    /// </summary>
    private float thirstForRevengeDamageBonus = 0.05f;

    [Header("Concoct")]
    public GameObject serveParticle;
    public GameObject concoctUIPrefab;
    public SkillDamageCollider failConcoctDamageCollider;
    public SkillDamageCollider successConcoctDamageCollider;

    [Header("Forbidden Experiment")]
    public GameObject forbiddenExperimentBurstPrefab;
    public GameObject forbiddenExperimentMiasmaPrefab;
    /// <summary>
    /// Forbidden Experiment settings, stored by PerformForbiddenExperiment and read later by the
    /// burst and miasma spawn methods.
    /// </summary>
    private Concoct concoctSkill;
    private bool shouldCauseForbiddenBurst = false;
    private int forbiddenBurstDamage;
    private float forbiddenBurstSizeMultiplier;
    private float forbiddenBurstKnockback;
    private bool shouldCauseForbiddenMiasma = false;
    private int forbiddenMiasmaDamage;
    private float forbiddenMiasmaDuration;
    private float forbiddenMiasmaIntervals;
    private float forbiddenMiasmaSizeMultiplier;
    private int currentForbiddenExperimentAmount = 0;
    /// <summary>
    /// Thirst for Revenge bonus already added to the damage stats, kept so that only the change is
    /// applied or removed.
    /// </summary>
    private float currentThirstForRevengeBonus;

    [Header("Debuffs")]
    public StatBuff eurekaBuff;
    public GameObject incendiaryCompoundResidue;
    public GameObject noxiousMiasmaResidue;
    public GameObject voltaicSphereResidue;
    public GameObject sappingManusResidue;

    [Header("Skills")]
    public GameObject vindictiveAdvanceBurstPrefab;
    public AlchemistDashCollider dashCollider;
    public StaticDebuff staticDebuff;
    public ChargedDebuff chargedDebuff;
    public VirusDebuff diseaseDebuff;
    public WeakDebuff weakDebuff;
    public CurseDebuff curseDebuff;
    public IgniteDebuff igniteDebuff;

    [Header("Conditionals")]
    private float emergencyVialDamageMultiplier;
    private float vindictiveAdvanceDamageMultiplier;
    private ConcoctUI concoctUI;
    /// <summary>
    /// One-shot crit bonus: SetVengefulStrikeBonus arms it, and the first
    /// GetVengefulStrikeCritBonus call disarms it.
    /// </summary>
    private bool isVengefulStrikeActive;
    private float vengefulStrikeCritBonus = 0f;

    private void Awake()
    {
        // Sets the class in Awake, before any Start runs.
        characterClass = CharacterClass.Alchemist;
    }
    private void Start()
    {
        // Replaces each referenced buff and debuff with a new copy, so later edits such as
        // Eureka's effectStrength and the ignite damage below change this character's copies
        // rather than the referenced originals.
        eurekaBuff = Instantiate(eurekaBuff);
        diseaseDebuff = Instantiate(diseaseDebuff);
        chargedDebuff  = Instantiate(chargedDebuff);
        staticDebuff = Instantiate(staticDebuff);
        curseDebuff = Instantiate(curseDebuff);
        weakDebuff = Instantiate(weakDebuff);
        igniteDebuff = Instantiate(igniteDebuff);
        igniteDebuff.damage = 80;
    }
    protected override void InitializeActionsUI()
    {
        base.InitializeActionsUI();
        // Concoct starts locked, so the special indicator starts empty.
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0, 0);
    }
    public override void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        base.InitializeCharacter(_mainCamera, postProcessVolume);
        // Needs the base initialization first for skillManager. The special skill must be a
        // Concoct: otherwise the cast gives null and the assignment below throws.
        concoctUI = GameplayUIManager.instance.SpawnSpecialUIOnSpecialCommand(concoctUIPrefab).GetComponent<ConcoctUI>();
        concoctSkill = skillManager.GetSpecialSkill() as Concoct;
        concoctSkill.reagentsHolders = concoctUI.GetReagentHolders();
    }
    private void Update()
    {
        // Nothing runs until InitializeCharacter has completed.
        if (!isInitialized)
        {
            return;
        }
        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();
        hurtManager.ProcessInvulnerability();
        ProcessAfterLevelUpInvulnerability();
        ProcessConcoctInvulnerability();
        ProcessExperimentInvulnerability();
        // In auto mode UseSpecialSkill is called every frame; it does nothing until canUseConcoct
        // is set, so Concoct fires as soon as it is unlocked.
        if (skillManager.IsSpecialSkillAuto())
        {
            UseSpecialSkill();
        }
    }
    private void FixedUpdate()
    {
        if (!isInitialized)
        {
            return;
        }
        // Movement runs in the fixed physics step.
        characterMovement.Move();
    }
    //Thirst for Revenge
    public void LearnThirstForRevenge()
    {
        thirstForRevengeLearned = true;
    }
    public void IncreaseThirstForRevengeLevel()
    {
        thirstForRevenge += 1;
    }
    public int GetThirstForRevengeLevel()
    {
        return thirstForRevenge;
    }
    public bool IsThirstForRevengeLearned()
    {
        return thirstForRevengeLearned;
    }
    //Eureka
    public void LearnEureka()
    {
        eurekaLearned = true;
    }
    public void IncreaseEurekaLevel()
    {
        eurekaLevel += 1;
        // Strength is 0.05 per level: going from level 2 to 3 sets it to 0.15.
        eurekaBuff.effectStrength = 0.05f * eurekaLevel;
    }
    public int GetEurekaLevel()
    {
        return eurekaLevel;
    }
    public bool IsEurekaLearned()
    {
        return eurekaLearned;
    }
    //Malady Intensifier
    public void LearnMaladyIntensifier()
    {
        maladyIntensifierLearned = true;
    }
    public bool IsMaladyIntensifierLearned()
    {
        return maladyIntensifierLearned;
    }
    public void IncreaseMaladyIntensifierLevel()
    {
        maladyIntensifierLevel += 1;
    }
    public int GetMaladyIntensifierLevel()
    {
        return maladyIntensifierLevel;
    }
    //Miraculous Regeneration
    public void LearnMiraculousRegeneration()
    {
        miraculousRegenerationLearned = true;
    }
    public void IncreaseMiraculousRegenerationLevel()
    {
        miraculousRegenerationLevel += 1;
    }
    public int GetMiraculousRegenerationLevel()
    {
        return miraculousRegenerationLevel;
    }
    public bool IsMiraculousRegenerationLearned()
    {
        return miraculousRegenerationLearned;
    }
    //ReactiveResidue
    public void LearnReactiveResidue()
    {
        reactiveResidueLearned = true;
    }
    //Others
    public void UnlockConcoct()
    {
        canUseConcoct = true;
        // A full indicator shows that Concoct is ready.
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f, 0);
    }
    public void LockConcoct()
    {
        canUseConcoct = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0, 0);
    }
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        // Post-Concoct and post-experiment invulnerability are checked before anything else, so
        // even a shield is not used up.
        if (isInvulnerableAfterConcoct || isInvulnerableAfterExperiment)
        {
            return;
        }
        if (characterStatus.isDead || characterStatus.isHurt || characterStatus.isDashing || isInGobMode || characterStatus.isInvulnerable || characterJustLeveledUp || characterMovement.isInvulnerableAfterDash)
        {
            return;
        }
        // A shield takes the whole hit: it is removed and the hurt reaction plays, but no health
        // is lost.
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }
        bool blockAttack = false;
        // A block chance of 0.25 blocks about a quarter of hits; at 0 there is no roll at all.
        if (currentStats.blockChance > 0f)
        {
            blockAttack = UnityEngine.Random.Range(0f, 1f) < currentStats.blockChance;
        }
        if (blockAttack)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();
            StageStatsManager.instance.IncreaseTimesBlocked(1);
            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
        }
        else
        {
            // Survivors get the hurt reactions and Thirst for Revenge is recalculated; reaching 0
            // health leads to death instead.
            healthManager.DecreaseHealth(amount);
            if (healthManager.GetCurrentHealth() > 0)
            {
                CheckThirstForRevenge();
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
    }
    /// <summary>
    /// Skips the invulnerability, dash, level-up and block-chance gates of DoDamageToCharacter;
    /// only death, hurt and gob mode stop it, and a shield still absorbs it.
    /// </summary>
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        if (characterStatus.isDead || characterStatus.isHurt || isInGobMode)
        {
            return;
        }
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;
            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }
        else
        {
            healthManager.DecreaseHealth(amount);
            if (healthManager.GetCurrentHealth() > 0)
            {
                CheckThirstForRevenge();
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
    }

    public void AddReagentToConcoct(Reagent reagent)
    {
        concoctSkill.AddReagent(reagent);
    }
    /// <summary>
    /// Counts up only while the flag is set; after 2.6 seconds it clears this flag and the shared
    /// isInvulnerable status, then resets for the next use.
    /// </summary>
    private void ProcessConcoctInvulnerability()
    {
        if (isInvulnerableAfterConcoct)
        {
            concoctInvulnerabilityTimer += Time.deltaTime;
            if (concoctInvulnerabilityTimer > concoctInvulnerabilityDelay)
            {
                concoctInvulnerabilityTimer = 0;
                isInvulnerableAfterConcoct = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }
    private void ProcessExperimentInvulnerability()
    {
        if (isInvulnerableAfterExperiment)
        {
            experimentInvulnerabilityTimer += Time.deltaTime;
            if (experimentInvulnerabilityTimer > experimentInvulnerabilityDelay)
            {
                experimentInvulnerabilityTimer = 0;
                isInvulnerableAfterExperiment = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }
    /// <summary>
    /// Ends the Concoct state after the serve animation by clearing the immobilize, skill and
    /// special animation flags.
    /// </summary>
    private void ProcessConcoctTimer()
    {
        if (isUsingConcoct)
        {
            serveAnimationTimer += Time.deltaTime;
            if (serveAnimationTimer > serveAnimationDuration)
            {
                serveAnimationTimer = 0;
                isUsingConcoct = false;
                characterStatus.isInSpecialAnimation = false;
                characterStatus.isImmobilized = false;
                characterStatus.isUsingSkill = false;
            }
        }
    }
    public override void OnDash(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            // Dashing while charging a skill releases the charge first, and the dash collider's
            // reagent count resets for this dash.
            if (!characterMovement.IsDashOnCooldown() && !characterStatus.isDashing)
            {
                if (currentSkillBeingCharged != null)
                {
                    ReleasedSkillCharge();
                }
                dashCollider.InitializeDash();
                // The current weapon is cast to Vial here, so Emergency Vial requires a Vial
                // weapon.
                if (emergencyVialDamageMultiplier > 0f)
                {
                    (characterAttack.currentWeapon as Vial).ThrowEmergencyVial(emergencyVialDamageMultiplier);
                }
                characterMovement.PerformDash();
            }
        }
    }
    /// <summary>
    /// Burst damage is the weapon damage times the multiplier, rounded up: 15 × 0.5 = 7.5 becomes
    /// 8. Knockback is fixed at 1.
    /// </summary>
    private void CheckVindictiveAdvance()
    {
        if (vindictiveAdvanceDamageMultiplier > 0f)
        {
            GameObject burstObject = Instantiate(vindictiveAdvanceBurstPrefab, transform.position, Quaternion.identity);
            BurstAttack burstAttack = burstObject.GetComponent<BurstAttack>();
            burstAttack.DefineParameters(Mathf.CeilToInt(characterAttack.currentWeapon.weaponDamage * vindictiveAdvanceDamageMultiplier), 1f, currentStats.critChance);
        }
    }
    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        // After the base handling, manual mode uses the special on input; auto mode leaves it to
        // Update.
        base.OnSpecialSkill(context);
        if (!skillManager.IsSpecialSkillAuto())
        {
            UseSpecialSkill();
        }
    }
    public override void UseSpecialSkill()
    {
        if (canUseConcoct)
        {
            // A blocked attempt returns without using up the unlock, so it can be tried again
            // later.
            if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused)
            {
                return;
            }
            // Flags are set and velocity is zeroed before ProcessConcoct runs, so the skill starts
            // with the character still and invulnerable.
            canUseConcoct = false;
            isUsingConcoct = true;
            characterStatus.isInSpecialAnimation = true;
            characterStatus.isImmobilized = true;
            rigidBody.velocity = Vector2.zero;
            animator.Play("ConcoctStart");
            isInvulnerableAfterConcoct = true;
            characterStatus.isInvulnerable = true;
            concoctSkill.ProcessConcoct();
        }
    }
    public void DefineConcoctFailColliderDamage(int damage, float knockback)
    {
        // Crit chance is read when the collider is set, so later crit changes don't reach it until
        // it is set again.
        failConcoctDamageCollider.SetAttributes(damage, knockback, currentStats.critChance, true);
    }
    public void DefineConcoctSuccessColliderDamage(int damage, float knockback)
    {
        successConcoctDamageCollider.SetAttributes(damage, knockback, currentStats.critChance, true);
    }
    private void CheckConcoctEffect()
    {
        // Assumes the stage stats manager is the Alchemist variant; any other type gives null
        // here.
        AlchemistStageStatsManager alchemistStats = (StageStatsManager.instance as AlchemistStageStatsManager);
        if (!concoctSkill.WasConcoctSuccessful())
        {
            alchemistStats.IncreaseAmountOfFailedConcoctions(1);
            animator.Play("ConcoctFail");
        }
        else
        {
            alchemistStats.IncreaseAmountOfSuccessfulConcoctions(1);
            animator.Play("ConcoctSuccess");
        }
    }
    private void ApplyConcoctEffect()
    {
        concoctSkill.SpawnConcoctEffect();
    }
    /// <summary>
    /// Releases movement, but invulnerability stays on until its timer runs out.
    /// </summary>
    private void ConcoctAnimationFinished()
    {
        serveParticle.SetActive(true);
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        isInvulnerableAfterConcoct = true;
        characterStatus.isUsingSkill = false;
    }
    //Forbidden Experiment
    public void PerformForbiddenExperiment(float damageBonus, bool shouldCauseBurst, int burstDamage, float burstKnockback, float burstSizeMultiplier, bool shouldCreateMiasma, int miasmaDamage, float miasmaDuration, float miasmaSizeMultiplier, float miasmaIntervals)
    {
        // Uses the Concoct flags and timer rather than the experiment ones, so protection ends
        // through ProcessConcoctInvulnerability.
        isUsingConcoct = true;
        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        rigidBody.velocity = Vector2.zero;
        animator.Play("ForbiddenExperiment");
        isInvulnerableAfterConcoct = true;
        characterStatus.isInvulnerable = true;
        // The damage bonus is added to both weapon and skill damage.
        IncreaseStatus(StatName.WeaponDamage, damageBonus, false);
        IncreaseStatus(StatName.SkillDamage, damageBonus, false);
        shouldCauseForbiddenBurst = shouldCauseBurst;
        forbiddenBurstDamage = burstDamage;
        forbiddenBurstKnockback = burstKnockback;
        forbiddenBurstSizeMultiplier = burstSizeMultiplier;
        shouldCauseForbiddenMiasma = shouldCreateMiasma;
        forbiddenMiasmaDamage = miasmaDamage;
        forbiddenMiasmaDuration = miasmaDuration;
        forbiddenMiasmaIntervals = miasmaIntervals;
        forbiddenMiasmaSizeMultiplier = miasmaSizeMultiplier;
        currentForbiddenExperimentAmount += 1;
        (StageStatsManager.instance as AlchemistStageStatsManager).IncreaseAmountOfForbiddenExperimentsPerformed(1);
        // Each experiment blocks one health, then Thirst for Revenge is recalculated against the
        // new health values.
        healthManager.IncreaseBlockedHealth(1);
        CheckThirstForRevenge();
    }
    private void SpawnForbiddenExperimentBurst()
    {
        if (shouldCauseForbiddenBurst)
        {
            // A live Vengeful Strike bonus is used up by this burst.
            float bonusCrit = 0;
            if (IsVengefulStrikeActive())
            {
                bonusCrit = GetVengefulStrikeCritBonus();
            }
            // Parented to the character so it follows them; a size multiplier of 1.5 makes it 50%
            // larger than the prefab.
            GameObject burstObject = Instantiate(forbiddenExperimentBurstPrefab, transform);
            BurstAttack burstAttack = burstObject.GetComponent<BurstAttack>();
            burstAttack.DefineParameters(forbiddenBurstDamage, forbiddenBurstKnockback, currentStats.critChance + bonusCrit);
            burstObject.transform.localScale *= forbiddenBurstSizeMultiplier;
        }
    }
    private void SpawnForbiddenExperimentMiasma()
    {
        if (shouldCauseForbiddenMiasma)
        {
            GameObject miasmaObject = Instantiate(forbiddenExperimentMiasmaPrefab, transform);
            DamageOverTimeAttack damageObject = miasmaObject.GetComponent<DamageOverTimeAttack>();
            // The miasma deals its damage over time with no knockback.
            damageObject.DefineParameters(forbiddenMiasmaDamage, 0, currentStats.critChance, forbiddenMiasmaDuration, forbiddenMiasmaSizeMultiplier, forbiddenMiasmaIntervals);
        }
    }
    private void ForbiddenExperimentFinished()
    {
        isUsingConcoct = false;
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        isInvulnerableAfterConcoct = true;
        characterStatus.isUsingSkill = false;
    }
    //Others
    private void CheckThirstForRevenge()
    {
        if (!thirstForRevengeLearned)
        {
            return;
        }
        int currentHealth = healthManager.GetCurrentHealth();
        float damageBonus = (healthManager.GetMaxHealth() - currentHealth) * thirstForRevengeDamageBonus;
        if (damageBonus != currentThirstForRevengeBonus)
        {
            if (damageBonus > currentThirstForRevengeBonus)
            {
                float gainedAmount = damageBonus - currentThirstForRevengeBonus;
                IncreaseStatus(StatName.WeaponDamage, gainedAmount, false);
                IncreaseStatus(StatName.SkillDamage, gainedAmount, false);
                currentThirstForRevengeBonus = damageBonus;
            }
            else if (damageBonus < currentThirstForRevengeBonus)
            {
                float lostAmount = currentThirstForRevengeBonus - damageBonus;
                currentThirstForRevengeBonus = damageBonus;
                DecreaseStatus(StatName.WeaponDamage, lostAmount);
                DecreaseStatus(StatName.SkillDamage, lostAmount);
            }
        }
    }
    public override void HealCharacter(int amount)
    {
        // Dead characters neither heal nor count hearts.
        if (!characterStatus.isDead)
        {
            if (miraculousRegenerationLearned)
            {
                heartsCollected += 1;
                // One blocked health is freed every 7 heals at level 1, 6 at level 2 and 5 at
                // level 3; any other level falls back to 7.
                int heartsToRecover = 7;
                switch (miraculousRegenerationLevel)
                {
                    case 2:
                        heartsToRecover = 6;
                        break;
                    case 3:
                        heartsToRecover = 5;
                        break;
                }
                if (heartsCollected >= heartsToRecover)
                {
                    heartsCollected = 0;
                    healthManager.DecreaseBlockedHealth(1);
                }
            }
            soundEffectsManager.PlaySound("event:/SFX/Player/Heal");
            healthManager.HealHealth(amount);
            FoodSystemManager.instance.ReactToPlayerHeal();
            ElixirSystemManager.instance.ReactToPlayerHeal();
            StageStatsManager.instance.IncreaseHeartsHealed(amount);
            // Healing reduces missing health, so the Thirst for Revenge bonus shrinks here.
            CheckThirstForRevenge();
        }
    }
    public void ApplyEurekaBonus()
    {
        (StageStatsManager.instance as AlchemistStageStatsManager).IncreaseAmountOfReactionsCaused(1);
        if (eurekaLearned)
        {
            statusEffectManager.ApplyStatusEffect(eurekaBuff);
        }
    }
    /// <summary>
    /// Uses are counted only while the residue is inactive; the fifth use activates it and restarts
    /// the count.
    /// </summary>
    public void IncreaseIncendiaryCompoundUsage()
    {
        if (reactiveResidueLearned)
        {
            if (!incendiaryCompoundResidue.activeInHierarchy)
            {
                currentIncendiaryCompoundUses += 1;
                if (currentIncendiaryCompoundUses >= 5)
                {
                    currentIncendiaryCompoundUses = 0;
                    incendiaryCompoundResidue.SetActive(true);
                }
            }
        }
    }
    public void IncreaseNoxiousMiasmaUsage()
    {
        if (reactiveResidueLearned)
        {
            if (!noxiousMiasmaResidue.activeInHierarchy)
            {
                currentNoxiousMiasmaUses += 1;
                if (currentNoxiousMiasmaUses >= 5)
                {
                    currentNoxiousMiasmaUses = 0;
                    noxiousMiasmaResidue.SetActive(true);
                }
            }
        }
    }
    public void IncreaseVoltaicSphereUsage()
    {
        if (reactiveResidueLearned)
        {
            if (!voltaicSphereResidue.activeInHierarchy)
            {
                currentVoltaicSphereUses += 1;
                if (currentVoltaicSphereUses >= 5)
                {
                    currentVoltaicSphereUses = 0;
                    voltaicSphereResidue.SetActive(true);
                }
            }
        }
    }
    public void IncreaseSappingManusUsage()
    {
        if (reactiveResidueLearned)
        {
            if (!sappingManusResidue.activeInHierarchy)
            {
                currentSappingManusUses += 1;
                if (currentSappingManusUses >= 5)
                {
                    currentSappingManusUses = 0;
                    sappingManusResidue.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// These getters return the per-character copies made in Start.
    /// </summary>
    public WeakDebuff GetWeakDebuff()
    {
        return weakDebuff;
    }
    public StaticDebuff GetStaticDebuff()
    {
        return staticDebuff;
    }
    public ChargedDebuff GetChargedDebuff()
    {
        return chargedDebuff;
    }
    public IgniteDebuff GetIgniteDebuff()
    {
        return igniteDebuff;
    }
    public VirusDebuff GetDiseaseDebuff()
    {
        return diseaseDebuff;
    }
    public CurseDebuff GetCurseDebuff()
    {
        return curseDebuff;
    }
    public void SetEmergencyVialDamage(float damageMultiplier)
    {
        emergencyVialDamageMultiplier = damageMultiplier;
    }
    public void SetVindictiveAdvanceDamage(float damageMultiplier)
    {
        vindictiveAdvanceDamageMultiplier = damageMultiplier;
    }
    public void SetReagentCollectionAmount(int amount)
    {
        dashCollider.SetParameters(amount);
    }
    public void SetVengefulStrikeBonus(float amount)
    {
        isVengefulStrikeActive = true;
        vengefulStrikeCritBonus = amount;
    }
    public bool IsVengefulStrikeActive()
    {
        return isVengefulStrikeActive;
    }
    public float GetVengefulStrikeCritBonus()
    {
        // Reading the bonus disarms it; callers check IsVengefulStrikeActive first so it is
        // granted only once.
        isVengefulStrikeActive = false;
        return vengefulStrikeCritBonus;
    }
}
