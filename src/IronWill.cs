/*
 * Character skill that makes the Lumberjack learn Iron Will when it is applied and raises the
 * Lumberjack's Iron Will level on each level up.
 */
using System.Collections.Generic;
using UnityEngine;

public class IronWill : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // For other character classes only the base level up runs, and the cast is skipped.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.IncreaseIronWillLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.LearnIronWill();
        }
    }
}
