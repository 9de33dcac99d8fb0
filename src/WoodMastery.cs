/*
 * Mastery skill asset that strengthens up to three skills, matched by configured IDs, along with
 * the player's DeityResemblance special skill. ApplySkillEffect must run first, because it finds
 * and caches the matching active skills, gives each +0.1 damage and fetches DeityResemblance,
 * which LevelUpSkill then needs. LevelUpSkill adds the next step for the cached skills, and
 * ApplySkillEffectToNewSkill gives a skill gained later the whole total for the current level at
 * once, so early and late skills end with the same bonus.
 */
using UnityEngine;
using System.Collections.Generic;
using FMODUnity;
using TMPro;
using UnityEngine.InputSystem;

[CreateAssetMenu(fileName = "WoodMastery", menuName = "Player/Skill/WoodMastery")]
public class WoodMastery : CharacterSkill
{
    public int elementalmastersID;
    public int wildSpiritID;
    public int empressOfTheSkiesID;
    /// <summary>
    /// Cached skill references that stay null until a matching skill is found; each use of the
    /// three skill fields checks them for null first.
    /// </summary>
    private DragonMaw elementalMastersSkill;
    private BearClaw wildSpiritSkill;
    private EmpressOfTheSkies empressOfTheSkiesSkill;
    private DeityResemblance deityResemblance;

    /// <summary>
    /// Each step builds on the level 1 bonus: level 2 adds 0.1 damage, for 0.2 in all, and level 3
    /// adds one use and no damage. Other levels run only the base handling.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            if (elementalMastersSkill != null)
            {
                elementalMastersSkill.IncreaseSkillDamage(0.1f, false);
            }
            if (wildSpiritSkill != null)
            {
                wildSpiritSkill.IncreaseSkillDamage(0.1f, false);
            }
            if (empressOfTheSkiesSkill != null)
            {
                empressOfTheSkiesSkill.IncreaseSkillDamage(0.1f, false);
            }
            // deityResemblance is not null-checked here, so ApplySkillEffect must have set it
            // before any level-up.
            deityResemblance.GiveWoodMasteryBuff(2);
        }
        else if (currentLevel == 3)
        {
            if (elementalMastersSkill != null)
            {
                elementalMastersSkill.IncreaseNumberOfUses(1);
            }
            if (wildSpiritSkill != null)
            {
                wildSpiritSkill.IncreaseNumberOfUses(1);
            }
            if (empressOfTheSkiesSkill != null)
            {
                empressOfTheSkiesSkill.IncreaseNumberOfUses(1);
            }
            deityResemblance.GiveWoodMasteryBuff(3);
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // Null entries are skipped, and if several entries share an ID the last one is kept; the
        // IDs are tested in order, so a skill fills at most one slot.
        foreach (CharacterSkill skill in _activeSkills)
        {
            if (skill != null)
            {
                if (skill.skillID == elementalmastersID)
                {
                    elementalMastersSkill = skill as DragonMaw;
                }
                else if (skill.skillID == wildSpiritID)
                {
                    wildSpiritSkill = skill as BearClaw;
                }
                else if (skill.skillID == empressOfTheSkiesID)
                {
                    empressOfTheSkiesSkill = skill as EmpressOfTheSkies;
                }
            }
        }

        if (elementalMastersSkill != null)
        {
            elementalMastersSkill.IncreaseSkillDamage(0.1f, false);
        }
        if (wildSpiritSkill != null)
        {
            wildSpiritSkill.IncreaseSkillDamage(0.1f, false);
        }
        if (empressOfTheSkiesSkill != null)
        {
            empressOfTheSkiesSkill.IncreaseSkillDamage(0.1f, false);
        }
        // The cast gives null when the player's special skill is not a DeityResemblance, and the
        // next line relies on it being set.
        deityResemblance = StageManager.instance.player.GetSpecialSkillInfo() as DeityResemblance;
        deityResemblance.GiveWoodMasteryBuff(1);
    }

    /// <summary>
    /// Gives a newly gained matching skill the cumulative bonus for the current level at once: at
    /// level 3 that is +0.2 damage and +1 use, the same total a skill present since level 1
    /// receives over three steps. Skills that match no configured ID get only the base handling.
    /// </summary>
    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        base.ApplySkillEffectToNewSkill(skill);
        if (skill.skillID == elementalmastersID)
        {
            elementalMastersSkill = skill as DragonMaw;
            if (currentLevel == 1)
            {
                elementalMastersSkill.IncreaseSkillDamage(0.1f, false);
            }
            else if (currentLevel == 2)
            {
                elementalMastersSkill.IncreaseSkillDamage(0.2f, false);
            }
            else if (currentLevel == 3)
            {
                elementalMastersSkill.IncreaseSkillDamage(0.2f, false);
                elementalMastersSkill.IncreaseNumberOfUses(1);
            }
        }
        else if (skill.skillID == wildSpiritID)
        {
            wildSpiritSkill = skill as BearClaw;
            if (currentLevel == 1)
            {
                wildSpiritSkill.IncreaseSkillDamage(0.1f, false);
            }
            else if (currentLevel == 2)
            {
                wildSpiritSkill.IncreaseSkillDamage(0.2f, false);
            }
            else if (currentLevel == 3)
            {
                wildSpiritSkill.IncreaseSkillDamage(0.2f, false);
                wildSpiritSkill.IncreaseNumberOfUses(1);
            }
        }
        else if (skill.skillID == empressOfTheSkiesID)
        {
            empressOfTheSkiesSkill = skill as EmpressOfTheSkies;
            if (currentLevel == 1)
            {
                empressOfTheSkiesSkill.IncreaseSkillDamage(0.1f, false);
            }
            else if (currentLevel == 2)
            {
                empressOfTheSkiesSkill.IncreaseSkillDamage(0.2f, false);
            }
            else if (currentLevel == 3)
            {
                empressOfTheSkiesSkill.IncreaseSkillDamage(0.2f, false);
                empressOfTheSkiesSkill.IncreaseNumberOfUses(1);
            }
        }
    }
}
