/*
 * Lowers cooldowns in two ways: the player's cooldown stat rises by 0.1 on learning and on each
 * level-up, and each newly gained non-dodge skill has its own cooldown cut by a share set by this
 * skill's level.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiseEnPlace : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.SkillCooldown, 0.1f);
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.SkillCooldown, 0.1f);
    }

    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        if (skill.skillType == SkillType.DodgeSkill)
        {
            return;
        }

        // Level 1 cuts 10%, level 2 cuts 20% and any other level cuts 30%; for example, a 10 s
        // cooldown at level 2 becomes 8 s.
        if (currentLevel == 1)
            skill.skillCooldown -= skill.skillCooldown * 0.1f;
        else if (currentLevel == 2)
            skill.skillCooldown -= skill.skillCooldown * 0.2f;
        else
            skill.skillCooldown -= skill.skillCooldown * 0.3f;
    }
}
