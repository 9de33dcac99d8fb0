/*
 * Each time the spear mastery skill levels up or has its effect applied, the player's spear
 * mastery level goes up, but only if the player's class is Blacksmith. Spear.DefineParameters
 * turns that level into the weapon level.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpearMastery : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseSpearMasteryLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // This does the same thing as LevelUpSkill but without the base call, so each application
        // also raises mastery by one.
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseSpearMasteryLevel();
        }
    }
}
