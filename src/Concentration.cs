/*
 * Character skill that shortens charging time by 0.1 per skill level for the Lumberjack's basic
 * attack and for three skills identified by configured IDs. ApplySkillEffect finds those skills
 * among the active ones, caches them and the player, and applies one 0.1 step. LevelUpSkill
 * applies another 0.1 step at levels 2 and 3 to whatever is cached. ApplySkillEffectToNewSkill
 * gives a matching skill gained later the whole amount for the current level at once, so it ends
 * with the same total as the others: at level 3 that is 0.1 + 0.1 + 0.1 = 0.3.
 */
using System.Collections.Generic;
using UnityEngine;

public class Concentration : CharacterSkill
{
    /// <summary>
    /// IDs compared against each skill's skillID to recognise the three chargeable skills.
    /// </summary>
    public int choppingWhirlwindID;
    public int stumpSmashID;
    public int lumberingHurlID;
    /// <summary>
    /// These references stay null until a matching skill is found, and each null one is skipped
    /// when reductions are applied.
    /// </summary>
    private ChoppingWhirlwind choppingWhirlwindSkill;
    private StumpSmash stumpSmashSkill;
    private LumberingHurl lumberingHurlSkill;
    private Lumberjack lumberjack;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Levels 2 and 3 each add one 0.1 step to every cached target, taking the total from 0.1
        // to 0.3; other levels add nothing.
        if(currentLevel == 2)
        {
            if(choppingWhirlwindSkill != null){
                choppingWhirlwindSkill.DecreaseChargingTime(0.1f);
            }
            if(stumpSmashSkill != null)
            {
                stumpSmashSkill.DecreaseChargingTime(0.1f);
            }
            if(lumberingHurlSkill != null)
            {
                lumberingHurlSkill.DecreaseChargingTime(0.1f);
            }
            if(lumberjack != null)
            { 
                lumberjack.DecreaseBasicAttackChargingTime(0.1f);
            }
        }
        else if(currentLevel == 3)
        {
            if (choppingWhirlwindSkill != null)
            {
                choppingWhirlwindSkill.DecreaseChargingTime(0.1f);
            }
            if (stumpSmashSkill != null)
            {
                stumpSmashSkill.DecreaseChargingTime(0.1f);
            }
            if (lumberingHurlSkill != null)
            {
                lumberingHurlSkill.DecreaseChargingTime(0.1f);
            }
            if (lumberjack != null)
            {
                lumberjack.DecreaseBasicAttackChargingTime(0.1f);
            }
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // Null entries are skipped and skills whose ID matches none of the three are ignored. If a
        // matching ID belongs to a different class, the as cast leaves that field null.
        foreach(CharacterSkill activeSkill in _activeSkills)
        {
            if(activeSkill != null)
            {
                if(activeSkill.skillID == choppingWhirlwindID)
                {
                    choppingWhirlwindSkill = activeSkill as ChoppingWhirlwind;
                }
                else if(activeSkill.skillID == stumpSmashID)
                {
                    stumpSmashSkill = activeSkill as StumpSmash;
                }
                else if(activeSkill.skillID == lumberingHurlID)
                {
                    lumberingHurlSkill = activeSkill as LumberingHurl;
                }
            }
        }

        // The cast yields null for a non-Lumberjack player, and the basic attack is then left
        // unchanged.
        lumberjack = StageManager.instance.player as Lumberjack;
        if (choppingWhirlwindSkill != null)
        {
            choppingWhirlwindSkill.DecreaseChargingTime(0.1f);
        }
        if (stumpSmashSkill != null)
        {
            stumpSmashSkill.DecreaseChargingTime(0.1f);
        }
        if (lumberingHurlSkill != null)
        {
            lumberingHurlSkill.DecreaseChargingTime(0.1f);
        }
        if (lumberjack != null)
        {
            lumberjack.DecreaseBasicAttackChargingTime(0.1f);
        }
    }

    /// <summary>
    /// Called for a skill gained after Concentration. A matching skill is cached so later level ups
    /// reach it, and it gets the whole reduction for the current level at once; for example, 0.2 at
    /// level 2 matches the 0.1 plus 0.1 the others already received.
    /// </summary>
    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        base.ApplySkillEffectToNewSkill(skill);
        if (skill.skillID == choppingWhirlwindID)
        {
            choppingWhirlwindSkill = skill as ChoppingWhirlwind;
            if(currentLevel == 1)
            {
                choppingWhirlwindSkill.DecreaseChargingTime(0.1f);
            }
            else if(currentLevel == 2)
            {
                choppingWhirlwindSkill.DecreaseChargingTime(0.2f);
            }
            else if (currentLevel == 3)
            {
                choppingWhirlwindSkill.DecreaseChargingTime(0.3f);
            }
        }
        else if (skill.skillID == stumpSmashID)
        {
            stumpSmashSkill = skill as StumpSmash;
            if (currentLevel == 1)
            {
                stumpSmashSkill.DecreaseChargingTime(0.1f);
            }
            else if (currentLevel == 2)
            {
                stumpSmashSkill.DecreaseChargingTime(0.2f);
            }
            else if (currentLevel == 3)
            {
                stumpSmashSkill.DecreaseChargingTime(0.3f);
            }
        }
        else if (skill.skillID == lumberingHurlID)
        {
            lumberingHurlSkill = skill as LumberingHurl;
            if (currentLevel == 1)
            {
                lumberingHurlSkill.DecreaseChargingTime(0.1f);
            }
            else if (currentLevel == 2)
            {
                lumberingHurlSkill.DecreaseChargingTime(0.2f);
            }
            else if (currentLevel == 3)
            {
                lumberingHurlSkill.DecreaseChargingTime(0.3f);
            }
        }
    }
}
