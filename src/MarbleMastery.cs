/*
 * A passive skill that strengthens three statue skills, picked out by the IDs set on the asset,
 * and also passes its own level to the player's DeityResemblance special skill. ApplySkillEffect
 * finds those skills in the active list, caches them and gives each one the level 1 range bonus.
 * LevelUpSkill then adds each new level's bonus to whichever targets are cached.
 * ApplySkillEffectToNewSkill handles a statue skill taken after this one: it caches the skill and
 * applies every bonus up to the current level at once, so its totals match those of a skill that
 * was present from the start.
 */
using UnityEngine;
using System.Collections.Generic;
[CreateAssetMenu(fileName = "MarbleMastery", menuName = "Player/Skill/MarbleMastery")]
public class MarbleMastery : CharacterSkill
{
    /// <summary>
    /// These IDs are compared with skillID to pick out each target, and the match is by ID alone;
    /// the following `as` cast gives null if the matched skill is not of the expected type.
    /// </summary>
    public int moonAllureID;
    public int natureEmbraceID;
    public int selfPortraitID;

    /// <summary>
    /// Each cached target stays null until a skill with the matching ID is seen, and the bonuses in
    /// LevelUpSkill and ApplySkillEffect skip any target that is still null.
    /// </summary>
    private MoonAllure moonAllureSkill;
    private NatureEmbrace natureEmbraceSkill;
    private SelfPortrait selfPortraitSkill;

    private DeityResemblance deityResemblance;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Level 2 adds 2 seconds of duration to Moon Allure and Nature Embrace and extra attacks
        // to Self Portrait, while level 3 adds the 0.5 damage bonus to all three; both levels also
        // pass their number to DeityResemblance.
        if (currentLevel == 2)
        {
            if (moonAllureSkill != null)
            {
                moonAllureSkill.IncreaseSkillDuration();
            }
            if (natureEmbraceSkill != null)
            {
                natureEmbraceSkill.IncreaseSkillDuration();
            }
            if (selfPortraitSkill != null)
            {
                selfPortraitSkill.IncreaseAmountOfAttacks();
            }
            deityResemblance.GiveMarbleMasteryBuff(2);
        }
        else if (currentLevel == 3)
        {
            if (moonAllureSkill != null)
            {
                moonAllureSkill.IncreaseSkillDamage(0.5f, false);
            }
            if (natureEmbraceSkill != null)
            {
                natureEmbraceSkill.IncreaseSkillDamage(0.5f, false);
            }
            if (selfPortraitSkill != null)
            {
                selfPortraitSkill.IncreaseSkillDamage(0.5f, false);
            }
            deityResemblance.GiveMarbleMasteryBuff(3);
        }
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // A later match overwrites an earlier one, so if two skills share an ID, the last one in
        // the list is kept.
        foreach (CharacterSkill skill in _activeSkills)
        {
            if (skill != null)
            {
                if (skill.skillID == moonAllureID)
                {
                    moonAllureSkill = skill as MoonAllure;
                }
                else if (skill.skillID == natureEmbraceID)
                {
                    natureEmbraceSkill = skill as NatureEmbrace;
                }
                else if (skill.skillID == selfPortraitID)
                {
                    selfPortraitSkill = skill as SelfPortrait;
                }
            }

        }
        // LevelUpSkill reuses this reference, so ApplySkillEffect has to run before any level-up.
        deityResemblance = StageManager.instance.player.GetSpecialSkillInfo() as DeityResemblance;

        if (moonAllureSkill != null)
        {
            moonAllureSkill.IncreaseSkillRange();
        }
        if (natureEmbraceSkill != null)
        {
            natureEmbraceSkill.IncreaseSkillRange();
        }
        if (selfPortraitSkill != null)
        {
            selfPortraitSkill.IncreaseSkillRange();
        }
        deityResemblance.GiveMarbleMasteryBuff(1);
    }

    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        base.ApplySkillEffectToNewSkill(skill);
        // Example: acquiring Moon Allure while this skill is at level 2 gives it +1 range and +2
        // seconds of duration, the same as the level 1 range bonus plus the level 2 duration
        // bonus.
        if (skill.skillID == moonAllureID)
        {
            moonAllureSkill = skill as MoonAllure;
            if (currentLevel == 1)
            {
                moonAllureSkill.IncreaseSkillRange();
            }
            else if (currentLevel == 2)
            {
                moonAllureSkill.IncreaseSkillRange();
                moonAllureSkill.IncreaseSkillDuration();
            }
            else if (currentLevel == 3)
            {
                moonAllureSkill.IncreaseSkillRange();
                moonAllureSkill.IncreaseSkillDuration();
                moonAllureSkill.IncreaseSkillDamage(0.5f, false);
            }
        }
        else if (skill.skillID == natureEmbraceID)
        {
            natureEmbraceSkill = skill as NatureEmbrace;
            if (currentLevel == 1)
            {
                natureEmbraceSkill.IncreaseSkillRange();
            }
            else if (currentLevel == 2)
            {
                natureEmbraceSkill.IncreaseSkillRange();
                natureEmbraceSkill.IncreaseSkillDuration();
            }
            else if (currentLevel == 3)
            {
                natureEmbraceSkill.IncreaseSkillRange();
                natureEmbraceSkill.IncreaseSkillDuration();
                natureEmbraceSkill.IncreaseSkillDamage(0.5f, false);
            }
        }
        else if (skill.skillID == selfPortraitID)
        {
            selfPortraitSkill = skill as SelfPortrait;
            if (currentLevel == 1)
            {
                selfPortraitSkill.IncreaseSkillRange();
            }
            else if (currentLevel == 2)
            {
                selfPortraitSkill.IncreaseSkillRange();
                selfPortraitSkill.IncreaseAmountOfAttacks();
            }
            else if (currentLevel == 3)
            {
                selfPortraitSkill.IncreaseSkillRange();
                // At level 3 Self Portrait gets the level 2 extra attacks here as well, so this
                // path and LevelUpSkill match for it.
                selfPortraitSkill.IncreaseAmountOfAttacks();
                selfPortraitSkill.IncreaseSkillDamage(0.5f, false);
            }
        }
    }
}
