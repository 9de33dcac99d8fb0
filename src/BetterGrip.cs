/*
 * Passive skill that raises the Blacksmith player's better-grip level on each level-up and on each
 * effect application; other classes are unaffected.
 */
using System.Collections.Generic;
using UnityEngine;

public class BetterGrip : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if(StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
             (StageManager.instance.player as Blacksmith).IncreaseBetterGripLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // In localization mode the effect is skipped, so only level-ups raise the grip level.
        if (StageManager.instance.isLocalizationMode)
        {
            return;
        }
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
             (StageManager.instance.player as Blacksmith).IncreaseBetterGripLevel();
        }
    }
}
