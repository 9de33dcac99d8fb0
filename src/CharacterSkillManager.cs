/*
 * Runs one character's skills for a single run. It clones skill assets from a pool and sorts the
 * obtained ones into a special skill, up to five active slots, passive skills and a dodge skill,
 * keeping the gameplay UI indicators in step. Initialize must run before Update or any input
 * callback, because it fills the auto-use table, pads the slot list to five entries and creates
 * the dodge instance, which later methods use without null checks. Each frame, Update fires the
 * slots flagged for auto use and then ticks cooldowns. Level-up and chest rewards come from
 * weighted random draws over the pool and enter play through AddNewSkill.
 */
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Lives on the character object and receives its collaborators through Initialize rather than
/// looking them up itself. Every skill it holds at runtime is a clone made with Instantiate, so
/// levelling, buffing or editing a skill here changes only that run's copy and never the shared
/// asset.
/// </summary>
public class CharacterSkillManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// When true, Initialize treats the first obtained skill as the special skill, gives it slot
    /// index 5 to match auto-use key 5, and starts the regular active slots from the next entry.
    /// When false, the UI is told to hide the special slot.
    /// </summary>
    public bool hasSpecialSkill = true;

    [Header("Skill Pool")]
    public CharacterSkillList skillPool;
    /// <summary>
    /// The runtime pool that level-up and chest offers are drawn from. AddElixirSkills grows it and
    /// RemoveSkillFromPool shrinks it; skills the character already holds are not affected by
    /// either.
    /// </summary>
    public List<CharacterSkill> characterSkills = new List<CharacterSkill>();

    // CURRENT SKILLS
    [SerializeField]
    protected List<CharacterSkill> obtainedSkills = new List<CharacterSkill>();
    [SerializeField]
    protected List<CharacterSkill> passiveSkills = new List<CharacterSkill>();
    [SerializeField]
    protected List<CharacterSkill> currentActiveSkills = new List<CharacterSkill>();
    [SerializeField]
    protected List<CharacterSkill> dependentSkills = new List<CharacterSkill>();
    protected float[] skillsElapsedTime = new float[5];

    /// <summary>
    /// Keys 0 to 4 are the active slots and key 5 is the special skill. The entries are added in
    /// Initialize, so reading this table before Initialize, or with any other key, throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<int, bool> skillsAutoSetting = new Dictionary<int, bool>();

    [Header("Misc")]
    public Camera mainCamera;
    public Transform firingPoint;
    /// <summary>
    /// Rotated toward the aim direction and mirrored to match the character's facing before each
    /// skill fires from firingPoint.
    /// </summary>
    public Transform firingPointHolder;
    public float firingPointRadius;
    /// <summary>
    /// When true, Update never auto-fires the special skill, even while auto-use key 5 is on.
    /// </summary>
    public bool hasRequirementForSpecialSkill;
    /// <summary>
    /// Set in the inspector. Initialize replaces it with its own clone, so levels and buffs gained
    /// during a run stay on that copy.
    /// </summary>
    public DodgeSkill dodgeSkill;
    #endregion

    #region References
    // SCRIPT REFERENCES
    protected CharacterAttack characterAttackManager;
    protected CharacterMovement characterMovement;

    /// <summary>
    /// Stays null when hasSpecialSkill is false or the character starts with no skills, which is
    /// why the special-skill methods check it first.
    /// </summary>
    protected CharacterSkill specialSkill;
    /// <summary>
    /// Counts the filled active slots. GetPossibleSkillsForLevelUp compares it with 5 to decide
    /// whether skills the character does not hold can still be offered, and Initialize pads empty
    /// slots starting from this count.
    /// </summary>
    protected int amountOfActiveSkills;

    private CharacterStats characterStats;
    private CharacterStatus characterStatus;
    private CharacterStatusEffectManager statusEffectManager;
    private Weapon characterWeapon;

    private Animator characterAnimator;

    // MISC
    private Transform crosshair;

    /// <summary>
    /// Running total of every IncreaseSkillDamage amount minus every DecreaseSkillDamage amount;
    /// ApplyTemporaryBuffsToSkill replays it onto a single skill.
    /// </summary>
    private float currentSkillDamageBonus;
    /// <summary>
    /// Running total of the cooldown-reduction amounts; the dodge-only methods do not change it.
    /// </summary>
    private float currentCooldownReductionBonus;
    #endregion

    #region Initialization
    /// <summary>
    /// The order of steps matters. The pool is cloned first because GiveAllSkills and
    /// DefineDependentSkills read characterSkills. Permanent buffs go onto a skill before its
    /// InitializeSkill call. Passive effects are applied only after every active copy exists, and
    /// dodge is set up last so it ends up at the end of obtainedSkills.
    /// </summary>
    public void Initialize(Camera _mainCamera,
                            CharacterAttack _characterAttackManager,
                            CharacterMovement _characterMovement,
                            CharacterStats stats,
                            CharacterStatus status,
                            Animator animator,
                            Weapon weapon,
                            Transform _crosshair,
                            CharacterStatusEffectManager _statusEffectManager)
    {
        mainCamera = _mainCamera;
        characterAttackManager = _characterAttackManager;
        characterMovement = _characterMovement;
        statusEffectManager = _statusEffectManager;

        characterStats = stats;
        characterStatus = status;
        characterAnimator = animator;
        characterWeapon = weapon;

        crosshair = _crosshair;

        int baseActiveSKillIndex = 0;


        // Get the instances of all skills available
        for (int i = 0; i < skillPool.skillList.Count; i++)
        {
            // Each pool asset gets its own instance, so weights, levels and names changed during
            // the run never reach the asset itself.
            characterSkills.Add(Instantiate(skillPool.skillList[i]));
        }

        // In localization mode every pool skill is granted at once. The per-slot setup loop
        // further down is then skipped, because GiveAllSkills has already filled the lists and the
        // UI.
        if (StageManager.instance.isLocalizationMode)
        {
            GiveAllSkills();
        }

        // Initialize skill modification info
        skillsAutoSetting.Add(0, false);
        skillsAutoSetting.Add(1, false);
        skillsAutoSetting.Add(2, false);
        skillsAutoSetting.Add(3, false);
        skillsAutoSetting.Add(4, false);
        skillsAutoSetting.Add(5, false);

        // Runs after cloning, so the dependent list holds the same instances that offers are
        // cloned from. Skills added later through AddElixirSkills are never scanned.
        DefineDependentSkills();

        // Replaces the inspector reference with a per-run clone before any buff or level change
        // touches it.
        dodgeSkill = Instantiate(dodgeSkill);

        if (obtainedSkills.Count > 0) // Player may not have skills to start with
        {
            if (hasSpecialSkill)
            {
                // The special skill gets its own copy and is written back into obtainedSkills at
                // index 0, so ID lookups find this live instance instead of the starting asset.
                specialSkill = Instantiate(obtainedSkills[0]);
                specialSkill.SetSkillSlotIndex(5);

                ApplyPermanentBuffsToSkill(specialSkill);

                specialSkill.InitializeSkill(statusEffectManager);
                obtainedSkills[0] = specialSkill;

                // Make the base skills start from index 1 instead of 0
                baseActiveSKillIndex = 1;
            }

            if (!StageManager.instance.isLocalizationMode)
            {
                // Setup UI and current skills
                for (int i = baseActiveSKillIndex; i < obtainedSkills.Count; i++)
                {
                    // Each starting skill is cloned, and the clone replaces the asset reference at
                    // the same index further down, whatever its type. Only active and passive
                    // clones also join a working list.
                    CharacterSkill skillCopy = Instantiate(obtainedSkills[i]);

                    if (obtainedSkills[i].skillType == SkillType.Active) // Active skills should be handled differently, not as passives
                    {
                        // Slots are numbered by order among actives only. For example, with a
                        // special skill plus entries 1 active, 2 passive and 3 active, entry 1
                        // takes slot 0 and entry 3 takes slot 1.
                        skillCopy.SetSkillSlotIndex(amountOfActiveSkills);
                        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, skillCopy.disabledSkillSprite, skillCopy.enabledSkillSprite, skillCopy.hasNumberOfUses, skillCopy.numberOfUses, amountOfActiveSkills);

                        ApplyPermanentBuffsToSkill(skillCopy);

                        skillCopy.InitializeSkill(statusEffectManager);
                        // Sent after the buffs and initialization, so the indicator shows the
                        // buffed damage and cooldown values.
                        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, skillCopy.skillNameLocalizedString, skillCopy.GetCurrentLevel(), skillCopy.hasMoreThanOneLevel, skillCopy.GetSkillDescriptionLocalizedString(), skillCopy.skillDamage, skillCopy.skillCooldown, skillCopy.skillID, amountOfActiveSkills);

                        if (skillCopy is ElixirSkill)
                        {
                            ElixirSystemManager.instance.AddLearnedElixirSkill(skillCopy as ElixirSkill);
                        }

                        currentActiveSkills.Add(skillCopy);
                        amountOfActiveSkills++;
                    }
                    else if (obtainedSkills[i].skillType == SkillType.Passive)
                    {
                        // The tooltip index is the level minus one, so level 1 reads tooltip 0.
                        // Passives set up here receive no permanent buffs and no slot index.
                        GameplayUIManager.instance.AddPassiveSkillUI(skillCopy.enabledSkillSprite, skillCopy.skillNameLocalizedString, skillCopy.tooltipDescriptionsLocalizedStrings[skillCopy.GetCurrentLevel() - 1], skillCopy.skillID);
                        skillCopy.InitializeSkill(statusEffectManager);

                        if (skillCopy is ElixirSkill)
                        {
                            ElixirSystemManager.instance.AddLearnedElixirSkill(skillCopy as ElixirSkill);
                        }

                        passiveSkills.Add(skillCopy);
                    }

                    obtainedSkills[i] = skillCopy;
                }
            }

            // Now that all skills have been initialized, apply skill effects
            foreach (CharacterSkill skill in passiveSkills)
            {
                skill.ApplySkillEffect(characterStats, characterWeapon, currentActiveSkills);
                // This call does not check specialSkill for null.
                skill.ApplySkillEffectToNewSkill(specialSkill);
                skill.ApplySkillEffectToNewSkill(dodgeSkill);
            }
        }
        
        if (!hasSpecialSkill)
        {
            GameplayUIManager.instance.AdaptUIToNoSpecial();
        }

        // Show empty skill slots in the UI
        for (int i = amountOfActiveSkills; i < 5; i++)
        {
            currentActiveSkills.Add(null);
        }

        // Slot index 7 keeps dodge apart from the active slots (0 to 4) and the special slot (5).
        // Its dash cooldown and skill damage buffs are applied after the passive effects it
        // received above.
        dodgeSkill.SetSkillSlotIndex(7);
        ApplyDodgePermanentBuffs();
        dodgeSkill.InitializeSkill(statusEffectManager);

        obtainedSkills.Add(dodgeSkill);
    }

    /// <summary>
    /// Each elixir skill is cloned into the pool, and nothing checks for duplicates: passing the
    /// same skill twice adds two offers.
    /// </summary>
    public void AddElixirSkills(List<ElixirSkill> _elixirSkills)
    {
        for (int i = 0; i < _elixirSkills.Count; i++)
        {
            characterSkills.Add(Instantiate(_elixirSkills[i]));
        }
    }

    /// <summary>
    /// Virtual so a subclass can choose its own dependent set. It reads characterSkills once, as it
    /// stands when Initialize calls it.
    /// </summary>
    protected virtual void DefineDependentSkills()
    {
        foreach (CharacterSkill characterSkill in characterSkills)
        {
            if (characterSkill.isDependent)
            {
                dependentSkills.Add(characterSkill);
            }
        }
    }

    /// <summary>
    /// The buff values act as fractions of the base value. For example, a cooldown of 10 with a 0.2
    /// buff becomes 10 - 2 = 8, and damage 15 with a 0.1 buff becomes 15 + ceil(1.5) = 17. Rounding
    /// up means any positive damage buff adds at least 1 to a positive base.
    /// </summary>
    protected void ApplyPermanentBuffsToSkill(CharacterSkill skill)
    {
        skill.skillCooldown -= skill.skillCooldown * SaveStateManager.instance.LoadBuffInfo(StatName.SkillCooldown);
        skill.skillDamage += Mathf.CeilToInt(skill.skillDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    /// <summary>
    /// Replays the running bonus totals onto one skill, passing true as the temporary-buff flag for
    /// both.
    /// </summary>
    protected void ApplyTemporaryBuffsToSkill(CharacterSkill skill)
    {
        skill.IncreaseSkillCooldownReduction(currentCooldownReductionBonus, true);
        skill.IncreaseSkillDamage(currentSkillDamageBonus, true);
    }

    /// <summary>
    /// Dodge uses the DashCooldown buff for its cooldown but the general SkillDamage buff for its
    /// damage, with the same arithmetic as ApplyPermanentBuffsToSkill.
    /// </summary>
    protected void ApplyDodgePermanentBuffs()
    {
        dodgeSkill.skillCooldown -= dodgeSkill.skillCooldown * SaveStateManager.instance.LoadBuffInfo(StatName.DashCooldown);
        dodgeSkill.skillDamage += Mathf.CeilToInt(dodgeSkill.skillDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }
    #endregion

    #region Skill Handling
    // Update is called once per frame
    void Update()
    {
        // Auto slots fire in the order 0 to 4, then the special skill, and only while the stage is
        // not ending. Cooldowns keep ticking either way. Auto firing passes through UseSkill's
        // autoMode, whose auto-cooldown gate paces repeated use.
        if (!StageManager.instance.IsStageEnding())
        {
            if (skillsAutoSetting[0])
                UseSkill(0, true);

            if (skillsAutoSetting[1])
                UseSkill(1, true);

            if (skillsAutoSetting[2])
                UseSkill(2, true);

            if (skillsAutoSetting[3])
                UseSkill(3, true);

            if (skillsAutoSetting[4])
                UseSkill(4, true);

            if (!hasRequirementForSpecialSkill && skillsAutoSetting[5])
                UseSpecialSkill(true);
        }
        ProcessSkillCooldowns();
    }

    public CharacterSkill GetSkillByID(int skillID)
    {
        // Finds the first obtained entry with this ID, then returns the live instance for its
        // type. Passive and active skills are looked up in their working lists and fall back to
        // the obtained entry if not found there.
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == skillID)
            {
                switch (obtainedSkills[i].skillType)
                {
                    case SkillType.Passive:
                        for (int j = 0; j < passiveSkills.Count; j++)
                        {
                            if (passiveSkills[j].skillID == skillID)
                            {
                                return passiveSkills[j];
                            }
                        }
                        return obtainedSkills[i];
                    case SkillType.Active:
                        for (int j = 0; j < currentActiveSkills.Count; j++)
                        {
                            if (currentActiveSkills[j] != null && currentActiveSkills[j].skillID == skillID)
                            {
                                return currentActiveSkills[j];
                            }
                        }
                        return obtainedSkills[i];
                    case SkillType.WeaponUpgrade:
                        // A weapon-upgrade entry is rewritten with the current weapon's name and
                        // level descriptions each time it is looked up, so it always reflects the
                        // equipped weapon.
                        obtainedSkills[i].skillNameLocalizedString = characterAttackManager.currentWeapon.weaponLocalizedName;
                        obtainedSkills[i].levelDescriptionsLocalizedStrings = characterAttackManager.currentWeapon.levelLocalizedDescriptions;
                        return obtainedSkills[i];
                    case SkillType.WeaponLimitBreak:
                        return obtainedSkills[i];
                    case SkillType.SpecialSkill:
                        // Returns the specialSkill field, whichever obtained entry matched the ID.
                        return specialSkill;
                    case SkillType.DodgeSkill:
                        return dodgeSkill; 
                    case SkillType.MaterialSkill:
                        return obtainedSkills[i];
                    case SkillType.GoldSkill:
                        return obtainedSkills[i];
                    case SkillType.InstantHealSkill:
                        return obtainedSkills[i];
                    case SkillType.RandomStatSkill:
                        return obtainedSkills[i];
                }
            }
        }

        // Reached when no obtained entry has the ID. Callers then receive null.
        Debug.Log("The skill you are trying to search for is not obtained yet for some bizarre reason");
        return null;
    }

    public CharacterSkill GetSpecialSkill()
    {
        return specialSkill;
    }

    public DodgeSkill GetDodgeSkill()
    {
        return dodgeSkill;
    }

    public void ProcessSkillCooldowns()
    {
        // Empty slots are skipped. Active and special skills tick both the normal and the auto
        // cooldown, while dodge ticks only the normal one. Passive skills are not ticked here.
        foreach (CharacterSkill characterSkill in currentActiveSkills)
        {
            if (characterSkill != null)
            {
                characterSkill.ProcessSkillCooldown();
                characterSkill.ProcessAutoSkillCooldown();
            }
        }

        ElixirSystemManager.instance.ProcessElixirSkillUpdate();
        

        if (specialSkill != null)
        {
            specialSkill.ProcessSkillCooldown();
            specialSkill.ProcessAutoSkillCooldown();
        }
        dodgeSkill.ProcessSkillCooldown();
    }

    public void FinishSkillAnimation()
    {
        // Clears the flag that UseSkill and UseSpecialSkill set when a skill starts.
        characterStatus.isUsingSkill = false;
    }

    public bool IsSpecialSkillAuto()
    {
        return skillsAutoSetting[5];
    }

    public void UseSpecialSkill(bool autoMode = false)
    {
        // No special skill means there is nothing to fire, whether the call comes from input or
        // from auto mode.
        if (specialSkill == null)
            return;

        // Any one of these status flags blocks the special skill.
        if (characterStatus.isDashing || 
            characterStatus.isLevelingUp ||
            characterStatus.isDead ||
            characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
            return;

        else
        {
            if (specialSkill.IsInCooldown())
            {
                return;
            }

            // Only auto use starts the auto cooldown, and it starts before the skill fires, so the
            // next auto attempt waits for it. Unlike UseSkill, this path makes no CanUseSkill
            // check.
            if (autoMode)
            {
                if (specialSkill.IsInAutoCooldown())
                {
                    return;
                }
                else
                {
                    specialSkill.StartAutoSkillCooldown();
                }
            }

            

            Vector3 skillDirection;

            // On a gamepad the aim points from the holder to the crosshair, and the holder copies
            // the crosshair parent's z rotation. With a mouse, the cursor is converted to a world
            // point and the angle comes from Atan2 in degrees: a direction of (0, 1) gives
            // atan2(1, 0) = pi/2, which is 90 degrees.
            if (characterStatus.isBeingControlledByGamepad)
            {
                skillDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
            }
            else
            {
                skillDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(skillDirection.y, skillDirection.x) * 180 / Mathf.PI);
            }

            // Mirrors the holder's x scale to the character's facing. A character scale x of -1
            // gives a holder x of -1, and a scale x of 1 gives 1. The holder's y scale is kept.
            if (transform.localScale.x == -1)
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
            }
            else
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
            }

            specialSkill.ApplySkillEffect(firingPoint.position, skillDirection, transform, characterStats.critChance);
            // The generic "Skill" animation restarts from time 0 on layer 0 unless the skill has
            // its own animation. isUsingSkill is set below in both cases.
            if (!specialSkill.hasSpecialAnimation)
            {
                characterAnimator.Play("Skill", 0, 0);
            }

            // Cuts off any basic attack in progress so the skill state replaces it.
            characterAttackManager.FinishAttackAnimation();

            characterStatus.isAttacking = false;
            characterStatus.isUsingSkill = true;
        }
    }

    #region Skill Input Handling
    public void OnSkill1(InputAction.CallbackContext context)
    {
        // While the slot is on auto, presses are ignored, because Update already fires it. A
        // performed press uses the skill and a canceled press (the input released) lets go of a
        // held charge.
        if (skillsAutoSetting[0])
        {
            return;
        }

        if (context.performed)
        {
            UseSkill(0);
        }
        else if (context.canceled)
        {
            ReleaseSkillCharge(0);
        }
    }
    public void OnSkill2(InputAction.CallbackContext context)
    {

        // Same pattern as OnSkill1, for slot index 1.
        if (skillsAutoSetting[1])
        {
            return;
        }

        if (context.performed)
        {
            UseSkill(1);
        }
        else if (context.canceled)
        {
            ReleaseSkillCharge(1);
        }
    }
    public void OnSkill3(InputAction.CallbackContext context)
    {

        // Same pattern as OnSkill1, for slot index 2.
        if (skillsAutoSetting[2])
        {
            return;
        }

        if (context.performed)
        {
            UseSkill(2);
        }
        else if (context.canceled)
        {
            ReleaseSkillCharge(2);
        }
    }
    public void OnSkill4(InputAction.CallbackContext context)
    {

        // Same pattern as OnSkill1, for slot index 3.
        if (skillsAutoSetting[3])
        {
            return;
        }
        if (context.performed)
        {
            UseSkill(3);
        }
        else if (context.canceled)
        {
            ReleaseSkillCharge(3);
        }
    }
    public void OnSkill5(InputAction.CallbackContext context)
    {
        // Same pattern as OnSkill1, for slot index 4.
        if (skillsAutoSetting[4])
        {
            return;
        }
        if (context.performed)
        {
            UseSkill(4);
        }
        else if (context.canceled)
        {
            ReleaseSkillCharge(4);
        }
    }

    public void UseSkill(int activeSkillIndex, bool autoMode = false)
    {
        // Player can't attack while dashing, level up, when dead, in the process of using a special attack animation
        if (characterStatus.isDashing || 
            characterStatus.isLevelingUp || 
            characterStatus.isDead ||
            characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
            return;

        // The index counts into the padded slot list, so 0 to 4 are valid once Initialize has run.
        // An empty slot does nothing.
        if (currentActiveSkills[activeSkillIndex] != null)
        {
            
            if (currentActiveSkills[activeSkillIndex].IsInCooldown())
            {
                return;
            }

            if (autoMode)
            {
                if (currentActiveSkills[activeSkillIndex].IsInAutoCooldown())
                {
                    return;
                }
                else
                {
                    // In auto mode the auto cooldown is started before CanUseSkill is checked, so
                    // an auto attempt that CanUseSkill then rejects still makes the slot wait for
                    // that cooldown.
                    currentActiveSkills[activeSkillIndex].StartAutoSkillCooldown();
                }
            }

            // Aiming, animation and effects all happen only when the skill itself accepts being
            // used from the character's transform.
            if (currentActiveSkills[activeSkillIndex].CanUseSkill(transform))
            {
                Vector3 skillDirection;

                if (characterStatus.isBeingControlledByGamepad)
                {
                    skillDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
                    firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
                }
                else
                {
                    skillDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
                    firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(skillDirection.y, skillDirection.x) * 180 / Mathf.PI);
                }
                

                if (transform.localScale.x == -1)
                {
                    firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
                }
                else
                {
                    firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
                }

                // If we are playing an animation, we want the skill to be used after it
                // For now, this is not the case, as the mace is the only character with a skill that has a special animation
                if (!currentActiveSkills[activeSkillIndex].hasSpecialAnimation)
                {
                    characterAnimator.Play("Skill", 0, 0);
                    characterStatus.isUsingSkill = true;
                }
                // The food and elixir systems are told about the use before the skill's effect is
                // applied.
                FoodSystemManager.instance.ReactToSkillUse(currentActiveSkills[activeSkillIndex]);

                ElixirSystemManager.instance.ReactToPlayerSkill();

                currentActiveSkills[activeSkillIndex].ApplySkillEffect(firingPoint.position, skillDirection, transform, characterStats.critChance);
                characterAttackManager.FinishAttackAnimation();

                characterStatus.isAttacking = false;

                // Chargeable skills fired in auto mode are released by this method rather than by
                // input. If they cannot charge on auto, they are released right away. Otherwise
                // they are released once IsSkillFullyCharged reports true. In manual mode the
                // release waits for the input to be canceled.
                if (autoMode && currentActiveSkills[activeSkillIndex].isChargeable)
                {
                    if (!currentActiveSkills[activeSkillIndex].canChargeOnAuto)
                    {
                        ReleaseSkillCharge(activeSkillIndex);
                        return;
                    }

                    if (currentActiveSkills[activeSkillIndex].IsSkillFullyCharged())
                    {
                        ReleaseSkillCharge(activeSkillIndex);
                    }
                }
            }
        }
    }

    public void ReleaseSkillCharge(int activeSkillIndex)
    {
        // Player can't attack while dashing, level up, or when dead
        if (characterStatus.isDashing ||
            characterStatus.isLevelingUp ||
            characterStatus.isDead ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
            return;

        // Unlike UseSkill, these gates do not include isInSpecialAnimation, and there are no
        // CanUseSkill or auto-cooldown checks.
        if (currentActiveSkills[activeSkillIndex] != null)
        {
            // Releasing a non-chargeable skill, or one in cooldown, is a no-op.
            if (!currentActiveSkills[activeSkillIndex].isChargeable)
            {
                return;
            }

            if (currentActiveSkills[activeSkillIndex].IsInCooldown())
            {
                return;
            }

            // Aim is read again at release time, so the charged shot follows where the player aims
            // when letting go, not where they aimed when pressing.
            Vector3 skillDirection;

            if (characterStatus.isBeingControlledByGamepad)
            {
                skillDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
            }
            else
            {
                skillDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(skillDirection.y, skillDirection.x) * 180 / Mathf.PI);
            }

            if (transform.localScale.x == -1)
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
            }
            else
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
            }

            currentActiveSkills[activeSkillIndex].ReleaseSkillCharge(firingPoint.position, skillDirection, transform, characterStats.critChance);
        }
    }

    public void ReleaseSkillChargeForSkill(CharacterSkill skill)
    {
        // Player can't attack while dashing, level up, or when dead
        if (characterStatus.isDashing ||
            characterStatus.isLevelingUp ||
            characterStatus.isDead ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
            return;

        // Uses the same gates and aiming as ReleaseSkillCharge, but takes the skill instance
        // directly instead of looking it up by slot index, so it also works for a skill outside
        // the five slots.
        if (skill != null)
        {
            if (!skill.isChargeable)
            {
                return;
            }

            if (skill.IsInCooldown())
            {
                return;
            }

            Vector3 skillDirection;

            if (characterStatus.isBeingControlledByGamepad)
            {
                skillDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
            }
            else
            {
                skillDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(skillDirection.y, skillDirection.x) * 180 / Mathf.PI);
            }

            if (transform.localScale.x == -1)
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
            }
            else
            {
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
            }

            skill.ReleaseSkillCharge(firingPoint.position, skillDirection, transform, characterStats.critChance);
        }
    }
    #endregion

    public void ToggleAutoSkill(int slotIndex)
    {
        // Slots 0 to 4 are the active skills and 5 is the special skill; any other key throws.
        // While a slot is on, its OnSkill handler ignores input.
        skillsAutoSetting[slotIndex] = !skillsAutoSetting[slotIndex];
    }

    public void AddNewSkill(CharacterSkill newSkill)
    {
        // A skill the character already holds is levelled up instead. Only passive and active
        // types do anything in that branch; other types that are already held fall through without
        // effect.
        if (CheckIfSkillIsAlreadyObtained(newSkill.skillID))
        {
            switch (newSkill.skillType)
            {
                case SkillType.Passive:
                    IncreasePassiveSkillLevel(newSkill.skillID);
                    break;
                case SkillType.Active:
                    IncreaseActiveSkillLevel(newSkill.skillID);
                    break;
            }
        }
        else
        {
            // newSkill is stored as given, without a new clone. Offers from
            // GetPossibleSkillsForLevelUp are already fresh instances, and GetSkillsForLevelUp has
            // already given them permanent buffs and passive effects, so none are applied here.
            obtainedSkills.Add(newSkill);
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = dependentSkills.Count - 1; i >= 0; i--)
            {
                if (dependentSkills[i].IsDependentOnSkill(newSkill))
                {
                    dependentSkills.RemoveAt(i);
                }
            }

            if (newSkill is ElixirSkill)
            {
                ElixirSystemManager.instance.AddLearnedElixirSkill(newSkill as ElixirSkill);
            }

            switch (newSkill.skillType)
            {
                case SkillType.Passive:
                    // A new passive affects the character's stats, weapon and current active
                    // slots, plus the special and dodge skills when they exist.
                    newSkill.ApplySkillEffect(characterStats, characterWeapon, currentActiveSkills);
                    if (specialSkill != null)
                        newSkill.ApplySkillEffectToNewSkill(specialSkill);

                    newSkill.ApplySkillEffectToNewSkill(dodgeSkill);

                    passiveSkills.Add(newSkill);

                    // The slot index is the passive's position, for example 2 for the third
                    // passive. This matches the index that IncreasePassiveSkillLevel and
                    // DecreasePassiveSkillLevel pass to the UI.
                    newSkill.SetSkillSlotIndex(passiveSkills.Count - 1);
                    GameplayUIManager.instance.AddPassiveSkillUI(newSkill.enabledSkillSprite, newSkill.skillNameLocalizedString, newSkill.tooltipDescriptionsLocalizedStrings[newSkill.GetCurrentLevel() - 1], newSkill.skillID);

                    break;
                case SkillType.Active:

                    // A new active fills the first empty slot; a slot with an index less than 5 is
                    // filled before a later one.
                    for (int i = 0; i < currentActiveSkills.Count; i++)
                    {
                        if (currentActiveSkills[i] == null)
                        {
                            currentActiveSkills[i] = newSkill;

                            newSkill.SetSkillSlotIndex(i);
                            newSkill.InitializeSkill(statusEffectManager);

                            GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, newSkill.disabledSkillSprite, newSkill.enabledSkillSprite, newSkill.hasNumberOfUses, newSkill.numberOfUses, i);
                            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, newSkill.skillNameLocalizedString, newSkill.GetCurrentLevel(), newSkill.hasMoreThanOneLevel, newSkill.GetSkillDescriptionLocalizedString(), newSkill.skillDamage, newSkill.skillCooldown, newSkill.skillID, i);
                            // Creates the damage-stats record for this skill, starting at 0.
                            StageStatsManager.instance.IncreaseDamageDealtBySkill(newSkill.skillID, 0);
                            break;
                        }
                    }

                    amountOfActiveSkills++;

                    break;
            }       
        }
    }

    public void IncreaseActiveSkillLevel(int skillID)
    {
        // The loop does not stop at the first match, so every slot holding this ID is levelled and
        // refreshed at its own slot index.
        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null && currentActiveSkills[i].skillID == skillID)
            {
                currentActiveSkills[i].LevelUpSkill();
                GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[i].skillNameLocalizedString, currentActiveSkills[i].GetCurrentLevel(), currentActiveSkills[i].hasMoreThanOneLevel, currentActiveSkills[i].GetSkillDescriptionLocalizedString(), currentActiveSkills[i].skillDamage, currentActiveSkills[i].skillCooldown, currentActiveSkills[i].skillID, i);
            }
        }
    }

    public void DecreaseActiveSkillLevel(int skillID)
    {
        // Mirror of IncreaseActiveSkillLevel, lowering the level instead.
        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null && currentActiveSkills[i].skillID == skillID)
            {
                currentActiveSkills[i].ReduceSkillLevel();
                GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[i].skillNameLocalizedString, currentActiveSkills[i].GetCurrentLevel(), currentActiveSkills[i].hasMoreThanOneLevel, currentActiveSkills[i].GetSkillDescriptionLocalizedString(), currentActiveSkills[i].skillDamage, currentActiveSkills[i].skillCooldown, currentActiveSkills[i].skillID, i);
            }
        }
    }

    public void IncreaseActiveSkillLevelAtIndex(int index)
    {
        // Works by slot position rather than ID, levelling whatever skill occupies the slot.
        if (index < currentActiveSkills.Count)
        {
            currentActiveSkills[index].LevelUpSkill();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[index].skillNameLocalizedString, currentActiveSkills[index].GetCurrentLevel(), currentActiveSkills[index].hasMoreThanOneLevel, currentActiveSkills[index].GetSkillDescriptionLocalizedString(), currentActiveSkills[index].skillDamage, currentActiveSkills[index].skillCooldown, currentActiveSkills[index].skillID, index);
        }
    }

    public void IncreasePassiveSkillLevel(int skillID)
    {
        // The UI index i is the passive's position in the list, and the tooltip is read at the new
        // level minus one.
        for (int i = 0; i < passiveSkills.Count; i++)
        {
            if (passiveSkills[i].skillID == skillID)
            {
                passiveSkills[i].LevelUpSkill();
                GameplayUIManager.instance.UpdatePassiveSkillUILevel(i, passiveSkills[i].GetCurrentLevel());
                GameplayUIManager.instance.UpdatePassiveSkillDescription(i, passiveSkills[i].tooltipDescriptionsLocalizedStrings[passiveSkills[i].GetCurrentLevel() - 1]);
            }
        }
    }

    public void DecreasePassiveSkillLevel(int skillID)
    {
        // Mirror of IncreasePassiveSkillLevel; the tooltip again comes from the new level minus
        // one.
        for (int i = 0; i < passiveSkills.Count; i++)
        {
            if (passiveSkills[i].skillID == skillID)
            {
                passiveSkills[i].ReduceSkillLevel();
                GameplayUIManager.instance.UpdatePassiveSkillUILevel(i, passiveSkills[i].GetCurrentLevel());
                GameplayUIManager.instance.UpdatePassiveSkillDescription(i, passiveSkills[i].tooltipDescriptionsLocalizedStrings[passiveSkills[i].GetCurrentLevel() - 1]);
            }
        }
    }

    public void IncreaseSpecialSkillLevel()
    {
        // The special indicator is addressed as index 0 under the SpecialAttack indicator type,
        // not through the active-slot numbering.
        if (specialSkill != null)
        {
            specialSkill.LevelUpSkill();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, specialSkill.skillNameLocalizedString, specialSkill.GetCurrentLevel(), specialSkill.hasMoreThanOneLevel, specialSkill.GetSkillDescriptionLocalizedString(), specialSkill.skillDamage, specialSkill.skillCooldown, specialSkill.skillID, 0);
        }
    }

    public void DecreaseSpecialSkillLevel()
    {
        if (specialSkill != null)
        {
            specialSkill.ReduceSkillLevel();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, specialSkill.skillNameLocalizedString, specialSkill.GetCurrentLevel(), specialSkill.hasMoreThanOneLevel, specialSkill.GetSkillDescriptionLocalizedString(), specialSkill.skillDamage, specialSkill.skillCooldown, specialSkill.skillID, 0);
        }
    }

    public void IncreaseDodgeSkillLevel()
    {
        // The dodge indicator is likewise index 0 under its own Dodge indicator type.
        if (dodgeSkill != null)
        {
            dodgeSkill.LevelUpSkill();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, dodgeSkill.skillNameLocalizedString, dodgeSkill.GetCurrentLevel(), dodgeSkill.hasMoreThanOneLevel, dodgeSkill.GetSkillDescriptionLocalizedString(), dodgeSkill.skillDamage, dodgeSkill.skillCooldown, dodgeSkill.skillID, 0);
        }
    }

    public void DecreaseDodgeSkillLevel()
    {
        if (dodgeSkill != null)
        {
            dodgeSkill.ReduceSkillLevel();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Dodge, dodgeSkill.skillNameLocalizedString, dodgeSkill.GetCurrentLevel(), dodgeSkill.hasMoreThanOneLevel, dodgeSkill.GetSkillDescriptionLocalizedString(), dodgeSkill.skillDamage, dodgeSkill.skillCooldown, dodgeSkill.skillID, 0);
        }
    }

    public void SwapSkillOrder(int initialSlotIndex, int finalSlotIndex)
    {
        // The source slot must hold a skill, while the target may be empty. For example, [A, null,
        // ...] swapped from 0 to 1 becomes [null, A, ...]: indicator 0 is emptied and A gets slot
        // index 1.
        if (currentActiveSkills[initialSlotIndex] == null)
        {
            return;
        }

        CharacterSkill temp = currentActiveSkills[finalSlotIndex];
        currentActiveSkills[finalSlotIndex] = currentActiveSkills[initialSlotIndex];
        currentActiveSkills[initialSlotIndex] = temp;

        // Swaps use UpdateSkillSlotIndex and GetCurrentNumberOfUses, not the SetSkillSlotIndex and
        // numberOfUses used at setup, so the remaining uses travel with the skill.
        currentActiveSkills[finalSlotIndex].UpdateSkillSlotIndex(finalSlotIndex);

        if (currentActiveSkills[initialSlotIndex] == null)
        {
            GameplayUIManager.instance.EmptySkillIndicator(initialSlotIndex);
        }
        else
        {
            currentActiveSkills[initialSlotIndex].UpdateSkillSlotIndex(initialSlotIndex);
            GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, currentActiveSkills[initialSlotIndex].disabledSkillSprite, currentActiveSkills[initialSlotIndex].enabledSkillSprite, currentActiveSkills[initialSlotIndex].hasNumberOfUses, currentActiveSkills[initialSlotIndex].GetCurrentNumberOfUses(), initialSlotIndex);
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[initialSlotIndex].skillNameLocalizedString, currentActiveSkills[initialSlotIndex].GetCurrentLevel(), currentActiveSkills[initialSlotIndex].hasMoreThanOneLevel, currentActiveSkills[initialSlotIndex].GetSkillDescriptionLocalizedString(), currentActiveSkills[initialSlotIndex].skillDamage, currentActiveSkills[initialSlotIndex].skillCooldown, currentActiveSkills[initialSlotIndex].skillID, initialSlotIndex);

        }

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, currentActiveSkills[finalSlotIndex].disabledSkillSprite, currentActiveSkills[finalSlotIndex].enabledSkillSprite, currentActiveSkills[finalSlotIndex].hasNumberOfUses, currentActiveSkills[finalSlotIndex].GetCurrentNumberOfUses(), finalSlotIndex);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[finalSlotIndex].skillNameLocalizedString, currentActiveSkills[finalSlotIndex].GetCurrentLevel(), currentActiveSkills[finalSlotIndex].hasMoreThanOneLevel, currentActiveSkills[finalSlotIndex].GetSkillDescriptionLocalizedString(), currentActiveSkills[finalSlotIndex].skillDamage, currentActiveSkills[finalSlotIndex].skillCooldown, currentActiveSkills[finalSlotIndex].skillID, finalSlotIndex);

    }

    public bool IsActiveSkillSlotEmpty(int slotIndex)
    {
        // Any index past the end of the list counts as empty, for example slot 7 in a five-entry
        // list.
        if (slotIndex >= currentActiveSkills.Count)
        {
            return true;
        }

        if (currentActiveSkills[slotIndex] == null)
        {
            return true;
        }

        return false;
    }

    public void SwapActiveSkill(CharacterSkill newSkill, int slotIndex)
    {
        // Finds the outgoing slot's skill in obtainedSkills by ID, removes that entry and puts
        // newSkill in the slot. If the ID is not found, nothing changes. Only these list entries
        // change: newSkill is not added to obtainedSkills, and no slot index or UI is updated
        // here.
        int index = -1;
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == currentActiveSkills[slotIndex].skillID)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            obtainedSkills.RemoveAt(index);
            currentActiveSkills[slotIndex] = newSkill;
        }
    }

    public bool CheckIfSkillIsAlreadyObtained(int skillID)
    {
        // A linear scan by ID across everything held, including dodge and special.
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == skillID)
            {
                return true;
            }
        }
        return false;
    }

    public int GetDisplayLevelOfObtainedSkill(int skillID)
    {
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == skillID)
            {
                // Shows the level the next pick would reach. For example, a skill at level 2
                // displays as 3. A skill the character does not hold displays as 1.
                return obtainedSkills[i].GetCurrentLevel() + 1;
            }
        }

        return 1;
    }

    public bool CheckIfSkillIsAtMaxLevel(int skillID)
    {
        // Returns true as soon as any entry with this ID sits exactly at its maxLevel.
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == skillID)
            {
                if (obtainedSkills[i].GetCurrentLevel() == obtainedSkills[i].maxLevel)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckIfSkillIsAlreadyObtainedAtLevel(int skillID, int level)
    {
        for (int i = 0; i < obtainedSkills.Count; i++)
        {
            if (obtainedSkills[i].skillID == skillID)
            {
                // A single-level skill counts as obtained at any level once held. A multi-level
                // skill must have reached the requested level: at current level 2, asking for 3
                // gives false and asking for 2 gives true. The break stops at the first match, so
                // the method returns false without checking later entries with the same ID.
                if (obtainedSkills[i].hasMoreThanOneLevel)
                {
                    if (obtainedSkills[i].GetCurrentLevel() < level)
                    {
                        break;
                    }
                    else
                    {
                        return true;
                    }
                    
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every call clones the whole pool again, so the offers are new instances that callers may
    /// change freely. Candidates drop out for zero or negative weight, for unmet prerequisites, for
    /// a weapon already at max level, or for a skill already held at its max level.
    /// </summary>
    protected virtual List<CharacterSkill> GetPossibleSkillsForLevelUp()
    {
        List<CharacterSkill> selectedSkills = new List<CharacterSkill>();

        for (int j = 0; j < characterSkills.Count; j++)
        {
            // Later steps change the clone's name, descriptions and values, not the pool entry.
            CharacterSkill characterSkill = Instantiate(characterSkills[j]);

            if (characterSkill.skillWeight <= 0)
            {
                continue;
            }

            // Check if skill is active and if skill slots are full to increase chances of showing skills that can be obtained 
            // even if there are not enough free slots as of now (e.g Mace's Ground Smash changes to a heavy throw)
            if (characterSkill.skillType == SkillType.Active)
            {
                // With all five slots filled, an active skill the character does not hold is
                // skipped. Actives the character already holds still pass, so they can still be
                // levelled up.
                if (amountOfActiveSkills == 5)
                {
                    if (!CheckIfSkillIsAlreadyObtained(characterSkill.skillID))
                    {
                        continue;
                    }
                }
            }

            bool isValid = CheckIfSkillHasPrerequisitesMet(characterSkill);

            if (!isValid)
            {
                continue;
            }

            if (characterSkill.skillType == SkillType.WeaponUpgrade)
            {
                Weapon playerWeapon = characterAttackManager.GetCurrentWeapon();
                // A weapon upgrade is dropped when the equipped weapon is already at its max
                // level.
                if (playerWeapon.weaponLevel == playerWeapon.maxLevel)
                {
                    isValid = false;
                }

                if (!isValid)
                {
                    continue;
                }

                // The generic weapon-upgrade offer takes on the equipped weapon's name and
                // descriptions, and displays the weapon level plus one.
                characterSkill.skillNameLocalizedString = playerWeapon.weaponLocalizedName;
                characterSkill.levelDescriptionsLocalizedStrings = playerWeapon.levelLocalizedDescriptions;
                characterSkill.levelToDisplayInLevelUpUI = playerWeapon.weaponLevel + 1;

                selectedSkills.Add(characterSkill);
            }
            else
            {
                // If skill has more than one leveling, we need to check if it is already obtained at a specific level
                // If a skill has more than one level, verify if it's level is already set at the skill's max level
                if (CheckIfSkillIsAlreadyObtainedAtLevel(characterSkill.skillID, characterSkill.maxLevel))
                {
                    isValid = false;
                }

                if (!isValid)
                {
                    continue;
                }

                characterSkill.levelToDisplayInLevelUpUI = GetDisplayLevelOfObtainedSkill(characterSkill.skillID);
                selectedSkills.Add(characterSkill);
            }
        }

        return selectedSkills;
    }

    /// <summary>
    /// Returns up to four level-up offers by weighted draw without replacement; when fewer than
    /// four candidates exist, the whole list comes back unshuffled, each given the same next-level
    /// damage and cooldown preview as in the four-offer draw.
    /// </summary>
    public List<CharacterSkill> GetSkillsForLevelUp()
    {
        // Every candidate has a weight greater than 0, because GetPossibleSkillsForLevelUp skips
        // zero and negative weights.
        List<CharacterSkill> skills = GetPossibleSkillsForLevelUp();
        List<CharacterSkill> selectedSkills = new List<CharacterSkill>();

        // With fewer than four candidates there is nothing to draw, so the full list is returned
        // as is.
        if (skills.Count < 4)
        {
            foreach (CharacterSkill skill in skills)
            {
                DefineSkillDamageAndCooldownForLevelUpDisplay(skill);
            }
            return skills;
        }

        int index = 0;

        float totalWeight = 0;
        for (int i = 0; i < skills.Count; i++)
        {
            totalWeight += skills[i].skillWeight;
        }

        // A roulette draw without replacement. For example, with weights A=1, B=3, C=2, D=4 the
        // total is 10. A roll of 3.5 passes the running sums 1 and 4, so B is picked. B is then
        // removed, and the next roll is drawn from a total of 7 over A, C and D.
        for (int j = 0; j < 4; j++)
        {
            float randomValue = Random.Range(0f, totalWeight);
            float currentWeight = 0;

            for (int i = 0; i < skills.Count; i++)
            {
                currentWeight += skills[i].skillWeight;

                if (randomValue < currentWeight)
                {
                    index = i;
                    break;
                }
            }

            CharacterSkill currentSkill = skills[index];
            // The preview values are written into the offer itself. AddNewSkill later stores that
            // same instance, so a new skill enters play with these buffed values.
            DefineSkillDamageAndCooldownForLevelUpDisplay(currentSkill);

            selectedSkills.Add(currentSkill);
            // Both the weight total and the list shrink, so a later roll can never land on a skill
            // already picked.
            totalWeight -= skills[index].skillWeight;
            skills.RemoveAt(index);
        }
        
        return selectedSkills;
    }

    public CharacterSkill GetSkillForChest()
    {
        // Starts from the same filtered candidates as a level-up. A chest then keeps only active
        // and passive skills the character already holds, plus every other type.
        List<CharacterSkill> skills = GetPossibleSkillsForLevelUp();
        CharacterSkill skillChosen = null;


        // Remove skills that we don't want to show
        // Only skills that are already obtained are shown
        for (int i = skills.Count - 1; i >= 0; i--)
        {
            CharacterSkill currentSkill = skills[i];

            // Disregard weapon skills
            if (currentSkill.skillType == SkillType.Active || currentSkill.skillType == SkillType.Passive)
            {
                if (!CheckIfSkillIsAlreadyObtained(currentSkill.skillID)) // If skill is not obtained yet
                {
                    skills.RemoveAt(i);
                    continue;
                }
            }

            // If skill has levels that should not appear, we skip it from appearance here
            if (currentSkill.hasLevelThatShouldNotAppearOnChest)
            {
                // Compares the level this skill would reach next. For example, with noChestLevels
                // [3], a skill held at level 2 displays 3 and is removed from the chest draw.
                int displayLevel = GetDisplayLevelOfObtainedSkill(currentSkill.skillID);

                for (int j = 0; j < currentSkill.noChestLevels.Count; j++)
                {
                    
                    if (displayLevel == currentSkill.noChestLevels[j])
                    {
                        skills.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        // Verify if all skills have been obtained
        if (skills.Count == 0)
        {
            // An empty candidate list returns null, and the caller is left to decide what to give
            // instead.
            Debug.Log("No more skills to learn. Give materials");
            return null;
        }

        // Uses the same cumulative-weight roll as GetSkillsForLevelUp, but for one pick. The list
        // entries come from Instantiate and are never null, so the first pass chooses a skill.
        while (skillChosen == null)
        {
            int index = 0;

            float totalWeight = 0;
            for (int i = 0; i < skills.Count; i++)
            {
                totalWeight += skills[i].skillWeight;
            }

            float randomValue = Random.Range(0f, totalWeight);
            float currentWeight = 0;

            for (int i = 0; i < skills.Count; i++)
            {
                currentWeight += skills[i].skillWeight;

                if (randomValue < currentWeight)
                {
                    index = i;
                    break;
                }
            }

            skillChosen = skills[index];
        }

        // The reward is applied here before it is returned. Active and passive picks are always
        // already held, so AddNewSkill levels them up. Types not listed in this switch are
        // returned without being applied.
        switch (skillChosen.skillType)
        {
            case SkillType.Passive:
                AddNewSkill(skillChosen);
                break;
            case SkillType.Active:
                AddNewSkill(skillChosen);
                break;
            case SkillType.WeaponUpgrade:
                characterAttackManager.IncreaseWeaponLevel();
                break;
            case SkillType.SpecialSkill:
                IncreaseSpecialSkillLevel();
                break;
            case SkillType.DodgeSkill:
                IncreaseDodgeSkillLevel();
                break;
        }

        return skillChosen;
    }

    protected bool CheckIfSkillIsAlreadyChosen(List<CharacterSkill> chosenSkills, CharacterSkill currentSkill)
    {
        // Returns false when chosenSkills already holds an entry with the same ID, and true
        // otherwise, including for an empty list.
        bool isValid = true;

        foreach (CharacterSkill chosenSkill in chosenSkills)
        {
            if (chosenSkill.skillID == currentSkill.skillID)
            {
                isValid = false;
                break;
            }
        }

        return isValid;
    }

    protected bool CheckIfSkillHasPrerequisitesMet(CharacterSkill currentSkill)
    {
        bool isValid = true;

        // Every prerequisite must be held at or above its required level. A skill without
        // prerequisites, or with an empty prerequisite list, passes.
        if (currentSkill.hasPrerequisites)
        {
            foreach (SkillPreRequisiteInfo requiredSkill in currentSkill.preRequisiteSkillsInfo)
            {
                if (!CheckIfSkillIsAlreadyObtainedAtLevel(requiredSkill.skillID, requiredSkill.skillLevel))
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }
        else
        {
            return isValid;
        }
    }

    protected virtual void DefineSkillDamageAndCooldownForLevelUpDisplay(CharacterSkill skill)
    {
        // For a skill the character holds, the offer previews that instance's next-level damage
        // and cooldown. Weapon upgrades preview the weapon's next level instead. A held passive is
        // left unchanged, and the method returns after the first match either way.
        foreach (CharacterSkill characterSkill in obtainedSkills)
        {
            if (characterSkill.skillID == skill.skillID)
            {
                switch (skill.skillType)
                {
                    case SkillType.Active:
                        skill.skillDamage = characterSkill.GetSkillDamageForNextLevel();
                        skill.skillCooldown = characterSkill.GetSkillCooldownForNextLevel();
                        skill.InitializeSkill(statusEffectManager);
                        break;
                    case SkillType.SpecialSkill:
                        skill.skillDamage = characterSkill.GetSkillDamageForNextLevel();
                        skill.skillCooldown = characterSkill.GetSkillCooldownForNextLevel();
                        skill.InitializeSkill(statusEffectManager);
                        break;
                    case SkillType.DodgeSkill:
                        skill.skillDamage = characterSkill.GetSkillDamageForNextLevel();
                        skill.skillCooldown = characterSkill.GetSkillCooldownForNextLevel();
                        skill.InitializeSkill(statusEffectManager);
                        break;
                    case SkillType.WeaponUpgrade:
                        skill.skillDamage = characterAttackManager.currentWeapon.GetWeaponDamageForNextLevel();
                        skill.skillCooldown = characterAttackManager.currentWeapon.GetWeaponAttackSpeedForNextLevel();
                        break;
                }
                return;
            }
        }

        // For a skill the character does not hold, the offer receives the permanent buffs and
        // every current passive's effect. Because AddNewSkill stores this same instance, these
        // values carry into play. Unlike Initialize, a dodge offer here uses the general
        // SkillCooldown buff.
        switch (skill.skillType)
        {
            case SkillType.Active:
                ApplyPermanentBuffsToSkill(skill);
                foreach (CharacterSkill characterSkill in passiveSkills)
                {
                    characterSkill.ApplySkillEffectToNewSkill(skill);
                }
                skill.InitializeSkill(statusEffectManager);
                break;
            case SkillType.SpecialSkill:
                ApplyPermanentBuffsToSkill(skill);
                foreach (CharacterSkill characterSkill in passiveSkills)
                {
                    characterSkill.ApplySkillEffectToNewSkill(skill);
                }
                skill.InitializeSkill(statusEffectManager);
                break;
            case SkillType.DodgeSkill:
                ApplyPermanentBuffsToSkill(skill);
                foreach (CharacterSkill characterSkill in passiveSkills)
                {
                    characterSkill.ApplySkillEffectToNewSkill(skill);
                }
                skill.InitializeSkill(statusEffectManager);
                break;
            case SkillType.WeaponUpgrade:
                skill.skillDamage = characterAttackManager.currentWeapon.GetWeaponDamageForNextLevel();
                skill.skillCooldown = characterAttackManager.currentWeapon.GetWeaponAttackSpeedForNextLevel();
                break;
        }
    }
    #endregion

    #region Misc
    public List<CharacterSkill> GetActiveSkills()
    {
        // Returns the live list, null padding included, so changes made by a caller change the
        // slots themselves.
        return currentActiveSkills;
    }

    public void IncreaseSkillCooldownReduction(float amount, bool isTempBuff)
    {
        // The running total is updated first. The change then reaches every slotted active and the
        // special skill, but not dodge, whose cooldown has its own methods below. Skills obtained
        // later do not receive it through this method.
        currentCooldownReductionBonus += amount;

        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null)
            {
                currentActiveSkills[i].IncreaseSkillCooldownReduction(amount, isTempBuff);
            }
        }
        if (specialSkill != null)
        {
            specialSkill.IncreaseSkillCooldownReduction(amount, isTempBuff);
        }
    }

    public void DecreaseSkillCooldownReduction(float amount)
    {
        // Subtracts the same amount from the total and from the same skills that the matching
        // increase touched.
        currentCooldownReductionBonus -= amount;

        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null)
            {
                currentActiveSkills[i].DecreaseSkillCooldownReduction(amount);
            }
        }
        if (specialSkill != null)
        {
            specialSkill.DecreaseSkillCooldownReduction(amount);
        }
    }

    public void IncreaseSkillDamage(float amount, bool isTempBuff)
    {
        // The damage bonus, unlike the cooldown bonus, also reaches the dodge skill.
        currentSkillDamageBonus += amount;

        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null)
            {
                currentActiveSkills[i].IncreaseSkillDamage(amount, isTempBuff);
            }
        }

        if (specialSkill != null)
        {
            specialSkill.IncreaseSkillDamage(amount, isTempBuff);
        }

        if(dodgeSkill != null)
        {
            dodgeSkill.IncreaseSkillDamage(amount, isTempBuff);
        }
    }

    public void DecreaseSkillDamage(float amount)
    {
        // Undoes IncreaseSkillDamage across the same set of skills, dodge included.
        currentSkillDamageBonus -= amount;
        for (int i = 0; i < currentActiveSkills.Count; i++)
        {
            if (currentActiveSkills[i] != null)
            {
                currentActiveSkills[i].DecreaseSkillDamage(amount);
            }
        }

        if (specialSkill != null)
        {
            specialSkill.DecreaseSkillDamage(amount);
        }

        if (dodgeSkill != null)
        {
            dodgeSkill.DecreaseSkillDamage(amount);
        }
    }

    /// <summary>
    /// Changes the dodge skill only; currentCooldownReductionBonus is not updated.
    /// </summary>
    public void IncreaseDodgeCooldownReduction(float amount, bool isTempBuff)
    {
        dodgeSkill.IncreaseSkillCooldownReduction(amount, isTempBuff);
    }

    public void DecreaseDodgeCooldownReduction(float amount)
    {
        dodgeSkill.DecreaseSkillCooldownReduction(amount);
    }

    public float GetCurrentSkillDamageBonus()
    {
        return currentSkillDamageBonus;
    }

    public float GetCurrentCooldownReductionBonus()
    {
        return currentCooldownReductionBonus;
    }

    public void RemoveSkillFromPool(int skillId)
    {
        // Removes every entry with this ID, walking backwards so RemoveAt is safe. This affects
        // future offers only; skills the character already holds are left alone.
        for (int i = characterSkills.Count - 1; i >= 0; i--)
        {
            if (characterSkills[i].skillID == skillId)
            {
                characterSkills.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Called from Initialize in localization mode, before the auto table, the dependent list and
    /// the dodge clone are set up. It stores the pool instances themselves, so obtainedSkills and
    /// characterSkills share the same objects.
    /// </summary>
    private void GiveAllSkills()
    {
        for (int i = 0; i < characterSkills.Count; i++)
        {
            
            CharacterSkill skillCopy = characterSkills[i];

            if (skillCopy.skillType == SkillType.Active) // Active skills should be handled differently, not as passives
            {
                // Only the first five actives get a slot index and an indicator. Later actives are
                // still buffed, initialized and appended, which makes the slot list longer than
                // five.
                if(amountOfActiveSkills < 5)
                {
                    skillCopy.SetSkillSlotIndex(amountOfActiveSkills);
                    GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, skillCopy.disabledSkillSprite, skillCopy.enabledSkillSprite, skillCopy.hasNumberOfUses, skillCopy.numberOfUses, amountOfActiveSkills);
                    GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, skillCopy.skillNameLocalizedString, skillCopy.GetCurrentLevel(), skillCopy.hasMoreThanOneLevel, skillCopy.GetSkillDescriptionLocalizedString(), skillCopy.skillDamage, skillCopy.skillCooldown, skillCopy.skillID, amountOfActiveSkills);

                    amountOfActiveSkills++;
                }

                ApplyPermanentBuffsToSkill(skillCopy);
                skillCopy.InitializeSkill(statusEffectManager);
                currentActiveSkills.Add(skillCopy);
            }
            else if (skillCopy.skillType == SkillType.Passive)
            {
                // Passives are registered with the UI and initialized but receive no permanent
                // buffs. Elixir skills are not registered with ElixirSystemManager on this path.
                GameplayUIManager.instance.AddPassiveSkillUI(skillCopy.enabledSkillSprite, skillCopy.skillNameLocalizedString, skillCopy.tooltipDescriptionsLocalizedStrings[skillCopy.GetCurrentLevel() - 1], skillCopy.skillID);
                skillCopy.InitializeSkill(statusEffectManager);
                passiveSkills.Add(skillCopy);
            }

            obtainedSkills.Add(skillCopy);
        }
    }

    public void ShowNextActiveSkill()
    {
        // Rotates the slot list left by one: [A, B, C, D, E, F] becomes [B, C, D, E, F, A]. Only
        // the first five entries are re-indexed and shown, so with more than five actives this
        // brings a hidden one into view.
        CharacterSkill temp = currentActiveSkills[0];

        for (int i = 0; i < currentActiveSkills.Count - 1; i++)
        {
            currentActiveSkills[i] = currentActiveSkills[i + 1];
        }

        currentActiveSkills[currentActiveSkills.Count-1] = temp;

        // Each of the first five entries is used without a null check, and the indicators are
        // refreshed with the full numberOfUses.
        for (int i = 0; i < 5; i++)
        {
            currentActiveSkills[i].SetSkillSlotIndex(i);
            GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, currentActiveSkills[i].disabledSkillSprite, currentActiveSkills[i].enabledSkillSprite, currentActiveSkills[i].hasNumberOfUses, currentActiveSkills[i].numberOfUses, i);
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[i].skillNameLocalizedString, currentActiveSkills[i].GetCurrentLevel(), currentActiveSkills[i].hasMoreThanOneLevel, currentActiveSkills[i].GetSkillDescriptionLocalizedString(), currentActiveSkills[i].skillDamage, currentActiveSkills[i].skillCooldown, currentActiveSkills[i].skillID, i);
        }
    }

    public void ShowPreviousActiveSkill()
    {
        // Rotates the slot list right by one: [A, B, C, D, E, F] becomes [F, A, B, C, D, E]. The
        // first five entries are then re-indexed and their indicators refreshed, as in
        // ShowNextActiveSkill.
        CharacterSkill temp = currentActiveSkills[currentActiveSkills.Count - 1];

        for (int i = currentActiveSkills.Count - 1; i > 0; i--)
        {
            currentActiveSkills[i] = currentActiveSkills[i-1];
        }

        currentActiveSkills[0] = temp;

        for (int i = 0; i < 5; i++)
        {
            currentActiveSkills[i].SetSkillSlotIndex(i);
            GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.Skill, currentActiveSkills[i].disabledSkillSprite, currentActiveSkills[i].enabledSkillSprite, currentActiveSkills[i].hasNumberOfUses, currentActiveSkills[i].numberOfUses, i);
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.Skill, currentActiveSkills[i].skillNameLocalizedString, currentActiveSkills[i].GetCurrentLevel(), currentActiveSkills[i].hasMoreThanOneLevel, currentActiveSkills[i].GetSkillDescriptionLocalizedString(), currentActiveSkills[i].skillDamage, currentActiveSkills[i].skillCooldown, currentActiveSkills[i].skillID, i);
        }
    }

    public void GetLearnedElixirSkills()
    {
    }
    #endregion
}
