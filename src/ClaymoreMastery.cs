/*
 * A character skill that, when the player is a Blacksmith, raises the Blacksmith's claymore
 * mastery level. This happens after the base level-up and again each time the skill effect is
 * applied. For other classes, only the base level-up runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClaymoreMastery : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseClaymoreMasteryLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon,
        List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseClaymoreMasteryLevel();
        }
    }
}
