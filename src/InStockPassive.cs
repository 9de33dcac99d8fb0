/*
 * Cooldown passive that raises the player's SkillCooldown stat by 0.05 when applied and at each
 * level-up. It also cuts the cooldown of each new skill passed to it by a share that depends on
 * its level.
 */
using System.Collections.Generic;
using UnityEngine;

public class InStockPassive : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.SkillCooldown, 0.05f, false);
    }

    public override void ApplySkillEffect(CharacterStats characterStats, Weapon _currentWeapon, List<CharacterSkill> activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.SkillCooldown, 0.05f, false);
    }

    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        if (StageManager.instance.isLocalizationMode) {
            return;
        }

        if (skill.skillType == SkillType.DodgeSkill) {
            // Does Not Affect the Character's Dodge Skill, Since it is Implemented by Another Script
            return;
        }

        // Level 1 cuts 5%, level 2 cuts 10% and any other level cuts 15%: a 10 second cooldown
        // becomes 9 at level 2.
        if (currentLevel == 1) {
            skill.skillCooldown -= skill.skillCooldown * 0.05f;
        } else if (currentLevel == 2) {
            skill.skillCooldown -= skill.skillCooldown * 0.10f;
        } else {
            skill.skillCooldown -= skill.skillCooldown * 0.15f;
        }
    }
}
