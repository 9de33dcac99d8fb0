using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A passive skill. Every level-up and every apply raises the blacksmith's alloy level by one.
/// </summary>
public class MetallicAlloy : CharacterSkill
{
    //this is a passive skill for the blacksmith. This skill increases the durability of weapons
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Only the blacksmith has an alloy level, so other classes skip this.
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseMetallicAlloyLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseMetallicAlloyLevel();
        }
    }
}
