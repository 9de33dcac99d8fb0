using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;


/// <summary>
/// Base class for creating skills that should be based on skill trees.
/// </summary>
public class WeaponSkill : ScriptableObject
{
    /// <summary>
    /// Defines the skill ID that characterizes the type of the skill between all variations of this one.
    /// Two weapon skills are of the same ID when they represent the same skill type but with different effects (i.e. Smash and Master at Smashing).
    /// </summary>
    public int skillID;

    /// <summary>
    /// Defines the name of the skill in a universal way, regardless of language. It can be referenced by language-localized strings for visuals.
    /// </summary>
    public string skillName;

    /// <summary>
    /// Defines the skill name based on the device language, taken from the Localization Tool assets.
    /// </summary>
    public LocalizedString skillNameLocalizedString;

    /// <summary>
    /// Determines the visuals of the skill (i.e. description, ID, upgrade requirements info). Its contents depend on currently selected game language.
    /// </summary>
    public List<LocalizedString> skillDescriptions = new List<LocalizedString>();

    /// <summary>
    /// Defines a skill wait time between uses, in seconds.
    /// </summary>
    public float skillCooldown;

    /// <summary>
    /// Defines the current skill cooldown. Whenever the skill is used, either this value or a reference one are updated, according to temporary buffs being used.
    /// </summary>
    protected float cooldownTimer;

    /// <summary>
    /// Defines if the skill is currently inside its cooldown effect.
    /// </summary>
    public bool isInCooldown;

    /// <summary>
    /// Defines the damage of the skill when the player performs an attack.
    /// </summary>
    public int skillDamage;

    /// <summary>
    /// Defines the level of the skill. Can range from 0 to max level. When 0, the skill is locked.
    /// </summary>
    [SerializeField]
    protected int currentLevel;

    /// <summary>
    /// Defines a skill knockback used by the player.
    /// </summary>
    public float skillKnockback;

    /// <summary>
    /// Defines if a skill has prerequisites to be unlocked.
    /// </summary>
    public bool hasPrerequisites;

    /// <summary>
    /// Defines if a skill needs all its prerequisites to be met in order to unlock.
    /// </summary>
    public bool needsAllPreRequisites;

    /// <summary>
    /// Prerequisite skill IDs, matched against the keys of the owned-skills dictionary. Only read
    /// when hasPrerequisites is true.
    /// </summary>
    public List<SkillPreRequisiteInfo> preRequisiteSkillsInfo = new List<SkillPreRequisiteInfo>();

    /// <summary>
    /// Defines if a skill blocks other skills to be unlocked.
    /// </summary>
    public bool hasContrarySkills;

    /// <summary>
    /// Skill IDs that block this one when any of them is owned. Only read when hasContrarySkills is
    /// true.
    /// </summary>
    public List<int> contrarySkills = new List<int>();

    /// <summary>
    /// Determines if the skill can be upgraded or not.
    /// </summary>
    public bool hasMoreThanOneLevel;

    /// <summary>
    /// Determines the max level a skill can be upgraded to.
    /// </summary>
    public int maxLevel;

    /// <summary>
    /// Defines the current character status effect manager. It is used to alter entity status based on informed bonuses.
    /// </summary>
    protected CharacterStatusEffectManager characterStatusEffectManager;

    /// <summary>
    /// Defines the base skill cooldown in order to return it to its normal value after temporary buffs (i.e. mana-based intoxicated time).
    /// </summary>
    protected float baseSkillCooldown;

    /// <summary>
    /// Defines the base skill damage in order to return it to its normal value after temporary buffs (i.e. mana-based intoxicated time).
    /// </summary>
    protected int baseSkillDamage;

    /// <summary>
    /// Defines the base skill knockback in order to return it to its normal value after temporary buffs (i.e. mana-based intoxicated time).
    /// </summary>
    protected float baseSkillKnockback;

    /// <summary>
    /// Defines the skill damage without temporary buffs (intoxicated).
    /// </summary>
    protected int skillDamageWithoutTempBuffs;

    /// <summary>
    /// Defines the skill cooldown without temporary buffs (intoxicated).
    /// </summary>
    protected float skillCooldownWithoutTempBuffs;

    /// <summary>
    /// Defines the parameters for a skill, if it was set up.
    /// </summary>
    public virtual void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        // The status effect manager is stored so subclasses can alter character stats when buffs
        // apply.
        characterStatusEffectManager = statusEffectManager;



        // Snapshot the authored values before any buff changes them, so the base values can be
        // restored afterwards. Must run before anything modifies skillCooldown, skillDamage or
        // skillKnockback.
        baseSkillCooldown = skillCooldown;
        baseSkillDamage = skillDamage;
        baseSkillKnockback = skillKnockback;

        skillDamageWithoutTempBuffs = skillDamage;
        skillCooldownWithoutTempBuffs = baseSkillCooldown;
    }

    /// <summary>
    /// Redefines the level of the skill. It could be used when a skill is unlocked (set to level one) or when the player upgrades it at the forge (adds one to level).
    /// The upper limit cannot extrapolate the skill max level.
    /// </summary>
    /// <param name="level"></param>
    public virtual void SetSkillLevel(int level)
    {
        // Only the upper bound is clamped. Lower values, including 0 (locked), pass through.
        // Example: with maxLevel 3, SetSkillLevel(5) stores 3.
        if (level >= maxLevel)
        {
            level = maxLevel;
        }

        currentLevel = level;
    }

    /// <summary>
    /// Applies all attributes possible from a skill. Some attributes are defined at the time the weapon attacked, others are defined when the weapon hits
    /// </summary>
    public virtual void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

    }

    /// <summary>
    /// Returns the current level of the skill.
    /// </summary>
    /// <returns></returns>
    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// Informs if the skill is currently in cooldown, based when it was used in the last time and its cooldown value.
    /// </summary>
    /// <returns></returns>
    public bool IsInCooldown()
    {
        return isInCooldown;
    }

    /// <summary>
    /// Defines the skill cooldown considering that it has been used before, using a timer.
    /// These values can be modified by character attributes. It is processed at the update method.
    /// </summary>
    public virtual void ProcessSkillCooldown()
    {
        if (isInCooldown)
        {
            // The timer counts up from 0 and the cooldown ends only when it is strictly greater
            // than skillCooldown. Example: skillCooldown 2 at 0.5 s per frame gives 2.0 after four
            // frames, which is not enough, so it ends on the fifth frame at 2.5.
            cooldownTimer += Time.deltaTime;

            if (cooldownTimer > skillCooldown)
            {
                cooldownTimer = 0;
                isInCooldown = false;
            }
        }
    }

    /// <summary>
    /// Only the flag is set. The timer resumes from its current value, which is 0 after a finished
    /// cooldown.
    /// </summary>
    public virtual void StartSkillCooldown()
    {
        isInCooldown = true;
    }

    /// <summary>
    /// This method reset the cooldown of a skill. It is a useful tool when using some attributes like the one that counters failures of attacking.
    /// </summary>
    public virtual void ResetSkillCooldown()
    {
        if (isInCooldown)
        {
            // Setting the timer to the full cooldown makes the next ProcessSkillCooldown push it
            // past the limit. The cooldown ends on that frame, and isInCooldown stays true until
            // then.
            cooldownTimer = skillCooldown;
        }
    }

    /// <summary>
    /// This method reduces the cooldown of a skill in a given value. Used for attributes that apply that effect.
    /// </summary>
    public virtual void ReduceSkillCooldown(float amount)
    {
        if (isInCooldown)
        {
            // Reduction works by advancing the timer, in seconds. Example: cooldown 10, timer 3,
            // amount 4 gives a timer of 7, so 3 s remain. This is ignored outside a cooldown.
            cooldownTimer += amount;
        }
    }

    public virtual LocalizedString GetSkillDescription()
    {
        // Descriptions are indexed by level, so the list needs maxLevel + 1 entries, with index 0
        // used for the locked state.
        return skillDescriptions[currentLevel];
    }

    /// <summary>
    /// Only the dictionary keys (skill IDs) are checked, never the levels stored as values. With an
    /// empty prerequisite list, "all" mode returns true and "any" mode returns false.
    /// </summary>
    public bool ArePreRequisitesMet(SerializableDictionary<int, int> skills)
    {
        if (this.hasPrerequisites)
        {
            if (this.needsAllPreRequisites)
            {
                for (int i = 0; i < preRequisiteSkillsInfo.Count; i++)
                {
                    if (!skills.ContainsKey(preRequisiteSkillsInfo[i].skillID))
                        return false;
                }

                return true;
            }
            else
            {
                for (int i = 0; i < preRequisiteSkillsInfo.Count; i++)
                {
                    if (skills.ContainsKey(preRequisiteSkillsInfo[i].skillID))
                        return true;
                }

                return false;
            }
        }
        else
            return true;
    }

    /// <summary>
    /// Returns true when any contrary ID is owned. An empty list never blocks.
    /// </summary>
    public bool ShouldBlockSkill(SerializableDictionary<int, int> skills)
    {
        if (this.hasContrarySkills)
        {
            for (int i = 0; i < contrarySkills.Count; i++)
            {
                if (skills.ContainsKey(contrarySkills[i]))
                    return true;
            }

            return false;
        }
        else
            return false;
    }
}
