/*
 * Character skill, creatable as an asset, that makes the Lumberjack learn Supercharged Lumber when
 * it is applied and raises its level on each level up.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SuperChargedLumber", menuName = "Player/Skill/SuperChargedLumber")]

public class SuperchargedLumber : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // For any other character class, only the base level up runs and the player is never cast
        // to Lumberjack.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.IncreaseSuperChargedLumberLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // Other classes are unaffected.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.LearnSuperChargedLumber();
        }
    }
}
