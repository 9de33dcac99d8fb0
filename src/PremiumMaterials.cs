/*
 * Raises the weapon and skill damage stats by 0.1 each on learning and on each level-up, and
 * boosts the damage of each newly gained skill by a share set by this skill's level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PremiumMaterials : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.WeaponDamage, 0.1f);
        StageManager.instance.player.IncreaseStatus(StatName.SkillDamage, 0.1f);
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.WeaponDamage, 0.1f);
        StageManager.instance.player.IncreaseStatus(StatName.SkillDamage, 0.1f);
    }

    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        // In localization mode, new skills keep their damage unchanged.
        if (StageManager.instance.isLocalizationMode)
        {
            return;
        }

        // Level 1 adds 10%, level 2 adds 20% and higher levels add 30%, rounded up; for example, 7
        // at level 1 becomes 8.
        if (currentLevel == 1)
            skill.skillDamage += Mathf.CeilToInt(skill.skillDamage * 0.1f);
        else if (currentLevel == 2)
            skill.skillDamage += Mathf.CeilToInt(skill.skillDamage * 0.2f);
        else
            skill.skillDamage += Mathf.CeilToInt(skill.skillDamage * 0.3f);
    }
}
