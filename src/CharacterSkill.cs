/*
 * Defines a skill as a ScriptableObject asset that holds stats set in the inspector, and tracks
 * the skill's runtime level, cooldown, limited uses and charge state. InitializeSkill records the
 * starting cooldown, damage and knockback as base values. Later percentage changes scale from
 * those bases, and a separate copy of the stats leaves out temporary buffs. The cooldown methods
 * advance timers with Time.deltaTime and push fill ratios, use counts, damage and cooldown to
 * GameplayUIManager, picking the indicator from the skill type. The effect, charge and usability
 * methods are virtual hooks with empty or trivial bodies here. Tooltip and level texts come from
 * localized string lists indexed by the 1-based level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CharacterSkill : ScriptableObject
{
    public int skillID;
    public string skillName;
    public LocalizedString skillNameLocalizedString;
    public SkillType skillType;
    public Sprite disabledSkillSprite, enabledSkillSprite;
    public float skillCooldown;
    public int skillDamage;
    /// <summary>
    /// Selection weight; IsDependentOnSkill overwrites it with skillWeightAfterDepenceObtained when
    /// it finds a listed dependence.
    /// </summary>
    public float skillWeight = 1;
    public float skillKnockback;
    public bool hasNumberOfUses; //if true, skill has a number of uses, after which it will have a cooldown
    /// <summary>
    /// Maximum uses per cycle; IncreaseNumberOfUses raises it, and DecreaseCurrentNumberOfUses
    /// refills the current count from it.
    /// </summary>
    public int numberOfUses;
    public bool isChargeable; // if true, the skill can be charged by holding the button
    public bool canChargeOnAuto; // if true, the skill can be charged by holding the button
    public float chargingMovementSpeedDebuff; // adding 10% to this will cause 10% speed debuff while charging
    /// <summary>
    /// Only changed through SetFullyChargedStatus and only read through IsSkillFullyCharged, so
    /// subclasses cannot touch it directly.
    /// </summary>
    private bool isFullyCharged; // if true, the skill is fully charged and can be released
    protected bool isInAutoCooldown;
    /// <summary>
    /// Counts up from zero while isInAutoCooldown holds; ProcessAutoSkillCooldown resets both once
    /// the timer passes autoCooldown.
    /// </summary>
    protected float autoCooldownTimer;
    public float autoCooldown;
    [TextArea( 1, 8 )]
    public List<string> skillDescriptions = new List<string>();
    public List<LocalizedString> tooltipDescriptionsLocalizedStrings = new List<LocalizedString>();

    public bool isDependent; // if true, this skill is dependent on another skill (will have a greater weight if the dependent skill is already an active skill)
    public float skillWeightAfterDepenceObtained = 1;
    public List<SkillPreRequisiteInfo> dependeceSkillList = new List<SkillPreRequisiteInfo>();
    public GameObject skillTreeInfoPrefab; // optional prefab to be instantiated when hovering over the skill tree
    public bool hasPrerequisites; // if true, this skill has prerequisites
    public List<SkillPreRequisiteInfo> preRequisiteSkillsInfo = new List<SkillPreRequisiteInfo>();
    public bool hasMoreThanOneLevel; // if true, this skill has more than one level. If false, quit all the level up code later
    public int levelToDisplayInLevelUpUI = 2; // The level that will be displayed in the level up window
    /// <summary>
    /// Upper bound for LevelUpSkill; GetSkillLastLevelDescription also uses it as a 1-based index
    /// into the tooltip descriptions.
    /// </summary>
    public int maxLevel;
    public List<int> noChestLevels = new List<int>();
    public bool hasLevelThatShouldNotAppearOnChest;
    [SerializeField]
    protected int currentLevel = 1;
    [TextArea( 1, 20 )]
    public List<string> levelDescriptions = new List<string>();
    public List<LocalizedString> levelDescriptionsLocalizedStrings = new List<LocalizedString>();

    public bool hasSpecialAnimation;
    public bool callSpecialAnimationOnUse;
    public string specialAnimationName;  

    /// <summary>
    /// Counts up from zero during a cooldown, and the cooldown ends once it exceeds skillCooldown.
    /// </summary>
    protected float cooldownTimer;
    public bool isInCooldown;
    /// <summary>
    /// Selects which skill indicator the UI updates for Active skills; it is also passed along with
    /// damage and cooldown updates.
    /// </summary>
    protected int skillSlotIndex;
    protected int currentNumberOfUses;

    protected CharacterStatusEffectManager characterStatusEffectManager;


    /// <summary>
    /// Values recorded by InitializeSkill; damage and cooldown changes scale these, so repeated
    /// buffs add linearly instead of compounding.
    /// </summary>
    protected float baseSkillCooldown;
    protected int baseSkillDamage;
    protected float baseSkillKnockback;

    /// <summary>
    /// Stat values that include only permanent changes, so the next-level preview ignores temporary
    /// buffs.
    /// </summary>
    protected int skillDamageWithoutTempBuffs;
    protected float skillCooldownWithoutTempBuffs;


    /// <summary>
    /// Must run before any damage or cooldown change, because those multiply the base fields, which
    /// stay zero until they are set here.
    /// </summary>
    public virtual void InitializeSkill ( CharacterStatusEffectManager statusEffectManager )
    {
        characterStatusEffectManager = statusEffectManager;

        baseSkillCooldown = skillCooldown;
        baseSkillDamage = skillDamage;
        baseSkillKnockback = skillKnockback;
        skillDamageWithoutTempBuffs = skillDamage;
        skillCooldownWithoutTempBuffs = baseSkillCooldown;
    }

    /// <summary>
    /// Also refills the use count, so assigning a slot starts the skill with its full number of
    /// uses.
    /// </summary>
    public void SetSkillSlotIndex ( int index )
    {
        skillSlotIndex = index;
        if(hasNumberOfUses)
            currentNumberOfUses = numberOfUses;
    }

    /// <summary>
    /// Stops at maxLevel; the level shown in the UI moves in step with currentLevel.
    /// </summary>
    public virtual void LevelUpSkill ()
    {
        if(currentLevel >= maxLevel)
            return;

        currentLevel++;
        levelToDisplayInLevelUpUI++;
    }

    /// <summary>
    /// Stops at level 1, mirroring LevelUpSkill.
    /// </summary>
    public void ReduceSkillLevel ()
    {
        if(currentLevel <= 1)
            return;

        currentLevel--;
        levelToDisplayInLevelUpUI--;
    }

    /// <summary>
    /// Empty hook; this and the other effect, charge and usability overloads do nothing in the base
    /// class, and subclasses override whichever they need.
    /// </summary>
    public virtual void ApplySkillEffect ( CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills )
    {

    }

    public virtual void ApplySkillEffectToNewSkill ( CharacterSkill skill )
    {

    }

    public virtual void ApplySkillEffect ()
    {

    }

    public virtual void ApplySkillEffect ( Vector3 position, Vector3 direction, Transform characterTransform, float critChance = 0 )
    {

    }

    public virtual void ReleaseSkillCharge ( Vector3 position, Vector3 direction, Transform characterTransform, float critChance = 0 )
    {

    }

    public virtual void ResetSkillCharge ()
    {

    }
    /// <summary>
    /// Returns true by default, so the base skill can always be used.
    /// </summary>
    public virtual bool CanUseSkill ( Transform characterTransform )
    {
        return true;
    }

    public virtual void SetFullyChargedStatus ( bool _isFullyCharged )
    {
        isFullyCharged = _isFullyCharged;
    }

    public bool IsSkillFullyCharged ()
    {
        return isFullyCharged;
    }

    public virtual void IncreaseSkillCharge ()
    {

    }

    public virtual Sprite GetSkillSprite ()
    {
        return enabledSkillSprite;
    }

    public int GetCurrentLevel ()
    {
        return currentLevel;
    }

    public int GetSkillMaxLevel ()
    {
        return maxLevel;
    }

    public bool IsInCooldown ()
    {
        return isInCooldown;
    }

    public bool IsInAutoCooldown ()
    {
        return isInAutoCooldown;
    }

    public virtual void ProcessSkillCooldown ()
    {
        if(isInCooldown)
        {
            // Runs each frame while the skill is cooling down; for example, with skillCooldown 4
            // and 1 second elapsed, the indicator fill is 0.25.
            cooldownTimer += Time.deltaTime;

            //update ui here
            //active skills don't use the number of uses
            switch(skillType)
            {
                case SkillType.Active:
                    GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.Skill, cooldownTimer / skillCooldown, skillSlotIndex ); break;
                case SkillType.SpecialSkill:
                    GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.SpecialAttack, cooldownTimer / skillCooldown ); break;
                case SkillType.DodgeSkill:
                    GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.Dodge, cooldownTimer / skillCooldown ); break;
            }

            // The check is strictly greater, so the cooldown ends on the first frame the timer
            // passes skillCooldown; the timer then restarts at zero for the next cycle.
            if(cooldownTimer > skillCooldown)
            {
                cooldownTimer = 0;
                //all the "ready" sprites still exist in the ui, so they just need to be enabled (instead of needing to instatiate them again)
                switch(skillType)
                {
                    case SkillType.Active:
                        GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.Skill, 1, skillSlotIndex ); break;
                    case SkillType.SpecialSkill:
                        GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.SpecialAttack, 1 ); break;
                    case SkillType.DodgeSkill:
                        GameplayUIManager.instance.UpdateIndicatorFillAmount( GameplayIndicatorType.Dodge, 1 ); break;
                }

                // Must be cleared before calling UpdateNumberOfUses, which skips the UI while in
                // cooldown, so the refilled use count appears only now.
                isInCooldown = false;
                UpdateNumberOfUses();

            }
        }
    }

    public void UpdateSkillSlotIndex ( int newIndex )
    {
        skillSlotIndex = newIndex;
    }

    /// <summary>
    /// Separate cooldown for automatic use, with no UI updates; its timing works like the main
    /// cooldown.
    /// </summary>
    public virtual void ProcessAutoSkillCooldown ()
    {
        if(isInAutoCooldown)
        {
            autoCooldownTimer += Time.deltaTime;
            if(autoCooldownTimer > autoCooldown)
            {
                autoCooldownTimer = 0;
                isInAutoCooldown = false;
            }
        }
    }

    public virtual void StartAutoSkillCooldown ()
    {
        // Does nothing when autoCooldown is zero or negative, and does not restart a cooldown that
        // is already running.
        if(autoCooldown > 0 && !isInAutoCooldown)
            isInAutoCooldown = true;
    }

    /// <summary>
    /// Raises both the maximum and the current count; for example, 2 of 3 uses plus 1 gives 3 of 4.
    /// Skills without limited uses ignore it.
    /// </summary>
    public virtual void IncreaseNumberOfUses ( int amount )
    {
        if(hasNumberOfUses)
        {
            numberOfUses += amount;
            currentNumberOfUses += amount;
            UpdateNumberOfUses();
        }
    }

    public int GetCurrentNumberOfUses ()
    {
        return currentNumberOfUses;
    }

    /// <summary>
    /// The UI first shows the decremented count. On reaching zero, the count refills to
    /// numberOfUses and the cooldown starts; for example, with 3 uses the third call starts it.
    /// </summary>
    public virtual void DecreaseCurrentNumberOfUses ()
    {
        currentNumberOfUses--;
        UpdateNumberOfUses();
        if(currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }

    /// <summary>
    /// Shows the current use count only for limited-use skills that are not in cooldown, routed by
    /// skill type; other types get no update.
    /// </summary>
    public virtual void UpdateNumberOfUses ( bool isResource = false )
    {
        if(hasNumberOfUses && !isInCooldown)
        {
            if(skillType == SkillType.Active)
            {
                GameplayUIManager.instance.UpdateIndicatorAmountOfUses( GameplayIndicatorType.Skill, currentNumberOfUses, skillSlotIndex );
            }
            else if(skillType == SkillType.SpecialSkill)
            {
                GameplayUIManager.instance.UpdateIndicatorAmountOfUses( GameplayIndicatorType.SpecialAttack, currentNumberOfUses );
            }
            else if(skillType == SkillType.DodgeSkill)
            {
                GameplayUIManager.instance.UpdateIndicatorAmountOfUses( GameplayIndicatorType.Dodge, currentNumberOfUses );
            }
        }
    }

    public virtual void StartSkillCooldown ()
    {
        isInCooldown = true;
    }

    /// <summary>
    /// Sets the timer to the full duration, so the next ProcessSkillCooldown call passes the
    /// threshold and ends the cooldown.
    /// </summary>
    public virtual void ResetSkillCooldown ()
    {
        if(isInCooldown)
            cooldownTimer = skillCooldown;
    }

    /// <summary>
    /// Advances the timer by amount seconds; it has no effect outside a cooldown.
    /// </summary>
    public virtual void ReduceSkillCooldown ( float amount )
    {
        if(isInCooldown)
            cooldownTimer += amount;
    }

    /// <summary>
    /// increases the total amount of damage % this skill does based on base damage
    /// </summary>
    public virtual void IncreaseSkillDamage ( float amount, bool isTempBuff = false )
    {
        // Adds a share of base damage, rounded down: base 15 with amount 0.1 adds 1, not 1.5.
        skillDamage += Mathf.FloorToInt(baseSkillDamage * amount);
        // Temporary buffs leave the permanent copy unchanged, so GetSkillDamageForNextLevel
        // excludes them.
        if(!isTempBuff) skillDamageWithoutTempBuffs = skillDamage;
        // SpecialSkill maps to the special attack indicator, DodgeSkill to the dodge indicator,
        // and every other type to the skill indicator.
        GameplayUIManager.instance.UpdateIndicatorSkillDamage( skillType == SkillType.SpecialSkill ? GameplayIndicatorType.SpecialAttack : skillType == SkillType.DodgeSkill ? GameplayIndicatorType.Dodge : GameplayIndicatorType.Skill, skillDamage, skillSlotIndex );
    }

    /// <summary>
    /// Subtracts the same rounded-down share of base damage and leaves the permanent copy
    /// untouched.
    /// </summary>
    public virtual void DecreaseSkillDamage ( float amount)
    {
        skillDamage -= Mathf.FloorToInt( baseSkillDamage * amount );
        GameplayUIManager.instance.UpdateIndicatorSkillDamage( skillType == SkillType.SpecialSkill ? GameplayIndicatorType.SpecialAttack : skillType == SkillType.DodgeSkill ? GameplayIndicatorType.Dodge : GameplayIndicatorType.Skill, skillDamage, skillSlotIndex );
    }

    public virtual void IncreaseSkillCooldownReduction ( float amount, bool isTempBuff = false )
    {
        // The reduction is a share of base cooldown: base 10 with amount 0.2 shortens it by 2
        // seconds.
        skillCooldown -= baseSkillCooldown * amount;
        if(!isTempBuff) skillCooldownWithoutTempBuffs = skillCooldown;
        GameplayUIManager.instance.UpdateIndicatorSkillCooldown( skillType == SkillType.SpecialSkill ? GameplayIndicatorType.SpecialAttack : skillType == SkillType.DodgeSkill ? GameplayIndicatorType.Dodge : GameplayIndicatorType.Skill, skillCooldown, skillSlotIndex );
    }

    /// <summary>
    /// Adds back a share of base cooldown and, like DecreaseSkillDamage, leaves the permanent copy
    /// unchanged.
    /// </summary>
    public virtual void DecreaseSkillCooldownReduction ( float amount )
    {
        skillCooldown += baseSkillCooldown * amount;
        GameplayUIManager.instance.UpdateIndicatorSkillCooldown( skillType == SkillType.SpecialSkill ? GameplayIndicatorType.SpecialAttack : skillType == SkillType.DodgeSkill ? GameplayIndicatorType.Dodge : GameplayIndicatorType.Skill, skillCooldown, skillSlotIndex );
    }

    public virtual string GetLevelDescription ( int index )
    {
        // Clamps out-of-range indexes: with three entries, -1 reads entry 0 and 5 reads entry 2.
        if(index < 0) index = 0;
        else if(index >= levelDescriptionsLocalizedStrings.Count) index = levelDescriptionsLocalizedStrings.Count-1;
        return levelDescriptionsLocalizedStrings[index].GetLocalizedString();
    }

    /// <summary>
    /// Gets the skill damage without temp buffs.
    /// that way, the next level can be accurately calculated - otherwise, it may be lower in the stat panel
    /// </summary>
    public virtual int GetSkillDamageForNextLevel ()
    {
        return skillDamageWithoutTempBuffs;
    }

    public virtual float GetSkillCooldownForNextLevel ()
    {
        return skillCooldownWithoutTempBuffs;
    }

    /// <summary>
    /// Matches by skillID; on the first match it also sets skillWeight to the post-dependence
    /// weight, so calling it changes the selection weight.
    /// </summary>
    public virtual bool IsDependentOnSkill ( CharacterSkill skill )
    {
        for(int i = 0; i < dependeceSkillList.Count; i++)
        {
            if(dependeceSkillList[i].skillID == skill.skillID)
            {
                skillWeight = skillWeightAfterDepenceObtained;
                return true;
            }
        }
        return false;
    }
    public virtual string GetSkillDescription ()
    {
        // The tooltip list needs at least currentLevel entries, since the entry is read at
        // currentLevel minus 1.
        return tooltipDescriptionsLocalizedStrings[currentLevel-1].GetLocalizedString();
    }

    public virtual LocalizedString GetSkillDescriptionLocalizedString ()
    {
        return tooltipDescriptionsLocalizedStrings[currentLevel - 1];
    }

    public virtual string GetSkillLastLevelDescription ()
    {
        // Reads the tooltip for maxLevel, so the list needs maxLevel entries.
        return tooltipDescriptionsLocalizedStrings[maxLevel-1].GetLocalizedString();
    }

    public string GetSkillName ()
    {
        return skillNameLocalizedString.GetLocalizedString();
    }
    
    public LocalizedString GetSkillNameLocalizedString()
    {
        return skillNameLocalizedString;
    }

    /// <summary>
    /// Returns the same value as GetCurrentLevel.
    /// </summary>
    public int GetCurrentSkillLevel ()
    {
        return currentLevel;
    }
}
