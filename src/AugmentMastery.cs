/*
 * Passive skill that raises the player's augment mastery level on each level-up and each time its
 * effect is applied, but only when the player's class is Blacksmith; otherwise it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AugmentMastery : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
             (StageManager.instance.player as Blacksmith).IncreaseAugmentMasteryLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseAugmentMasteryLevel();
        }
    }
}
