/*
 * Raises the blacksmith's dual axes mastery level both when the skill levels up and when its
 * effect is applied. For any other character class it does nothing beyond the base level-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class DualAxesMastery : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // The class check comes before the as-cast, which would give null for any other class.
        if(StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseDualAxesMasteryLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            (StageManager.instance.player as Blacksmith).IncreaseDualAxesMasteryLevel();
        }
    }
}
