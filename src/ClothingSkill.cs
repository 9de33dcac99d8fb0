using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Localization;

// A Weaving System Skill, which can Grant Bonuses to the Player
public class ClothingSkill : ScriptableObject
{
    public int skillID; // The Skill ID is Used to Save the Skill in the File
    public string skillName;
    public LocalizedString skillNameLocalizedString;
    public List<LocalizedString> skillDescriptions = new List<LocalizedString>();
    public float skillCooldown;
    public int skillDamage; // Only Applies to Weapon Skills
    public float skillKnockback;
    public bool hasPrerequisites;
    public bool needsAllPreRequisites;
    public List<SkillPreRequisiteInfo> preRequisiteSkillsInfo = new List<SkillPreRequisiteInfo>();
    public bool hasContrarySkills;
    public List<int> contrarySkills = new List<int>();
    public bool hasMoreThanOneLevel;
    public int maxLevel;
    [SerializeField] protected int currentLevel = 0; // 0 If not Chosen Yet
    protected float cooldownTimer; // Timer to Keep Track During Cooldown
    public bool isInCooldown;
    protected CharacterStatusEffectManager characterStatusEffectManager;
    protected float baseSkillCooldown;
    protected int baseSkillDamage; // Weapon Damage (WITHOUT TEMPORARY BUFFS) + Skill (Weapon) Damage
    protected float baseSkillKnockback; // Weapon Knockback + Skill Knockback
    protected int skillDamageWithoutTempBuffs; // Weapon Damage (WITHOUT TEMPORARY BUFFS) + Skill (Weapon) Damage
    protected float skillCooldownWithoutTempBuffs;

    
    /// <summary>
    /// Copies the asset values into the base fields once, so later level-ups and buffs can be
    /// measured against the starting numbers.
    /// </summary>
    public virtual void InitializeSkill(CharacterStatusEffectManager statusEffectManager) 
    {
        characterStatusEffectManager = statusEffectManager;
        baseSkillCooldown = skillCooldown;
        baseSkillDamage = skillDamage;
        baseSkillKnockback = skillKnockback;
        skillDamageWithoutTempBuffs = skillDamage;
        skillCooldownWithoutTempBuffs = baseSkillCooldown;
    }
    /// <summary>
    /// Levels above maxLevel are clamped to maxLevel. Zero or negative values pass through
    /// unchanged.
    /// </summary>
    public virtual void SetSkillLevel(int level) 
    {
        if (level >= maxLevel) {
            level = maxLevel;
        }
        currentLevel = level;
    }
    public virtual void ApplySkillEffect(Character character, CharacterStats _characterStats) {}
    public int GetCurrentLevel() { return currentLevel; }
    public bool IsInCooldown() { return isInCooldown; }
    /// <summary>
    /// Runs once per frame. The timer only counts while isInCooldown is set, and it resets to zero
    /// when it passes skillCooldown.
    /// </summary>
    public virtual void ProcessSkillCooldown() 
    {
        if (isInCooldown) {
            cooldownTimer += Time.deltaTime;

            if (cooldownTimer > skillCooldown) {
                cooldownTimer = 0;
                isInCooldown = false;
            }
        }
    }
    public virtual void StartSkillCooldown() 
    {
        isInCooldown = true;
    }
    /// <summary>
    /// Sets the timer to the full cooldown. The next ProcessSkillCooldown call then goes over the
    /// limit and ends the cooldown.
    /// </summary>
    public virtual void ResetSkillCooldown()
    {
        if (isInCooldown) {
            cooldownTimer = skillCooldown;
        }
    }
    /// <summary>
    /// Skips part of the remaining cooldown by moving the timer forward. It has no effect when the
    /// skill is not cooling down.
    /// </summary>
    public virtual void ReduceSkillCooldown(float amount)
    {
        if (isInCooldown) {
            cooldownTimer += amount;
        }
    }
    /// <summary>
    /// Descriptions are indexed by level, so the list needs an entry for every level from 0 to
    /// maxLevel.
    /// </summary>
    public virtual LocalizedString GetSkillDescription() { return skillDescriptions[currentLevel]; }
    /// <summary>
    /// Only the presence of a skill ID matters here; the saved level is ignored. If
    /// needsAllPreRequisites is set and the list is empty, this returns true. Otherwise an empty
    /// list returns false.
    /// </summary>
    public bool ArePreRequisitesMet(SerializableDictionary<int, int> skills) 
    {
        if (hasPrerequisites) {
            if (needsAllPreRequisites) {

                for (int i = 0; i < preRequisiteSkillsInfo.Count; i++) {
                    if (!skills.ContainsKey(preRequisiteSkillsInfo[i].skillID)) {
                        return false;
                    }
                }

                // All Pre Requisites are Unlocked
                return true;
            } else {
                for (int i = 0; i < preRequisiteSkillsInfo.Count; i++) {
                    if (skills.ContainsKey(preRequisiteSkillsInfo[i].skillID)) {
                        // Needs Only One Pre Requisite to Meet
                        return true;
                    }
                }

                return false;
            }
        }

        // Has no Pre Requisites
        return true;
    }
    /// <summary>
    /// Returns true as soon as any contrary skill ID is already in the chosen set.
    /// </summary>
    public bool ShouldBlockSkill(SerializableDictionary<int, int> skills) 
    {
        if (hasContrarySkills) {
            // Check if Character as a Contradicting Skill
            for (int i = 0; i < contrarySkills.Count; i++) {
                if (skills.ContainsKey(contrarySkills[i])) {
                    return true;
                }
            }

            return false;
        } else {
            
            return false;
        }
    }
}
