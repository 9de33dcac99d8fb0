/*
 * Character skill, creatable as an asset, that acts on the Lumberjack directly. Applying it makes
 * the Lumberjack learn Bountiful Trees, and each level up raises that level.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BountifulTrees", menuName = "Player/Skill/BountifulTrees")]
public class BountifulTrees : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Other character classes get only the base level up; the cast to Lumberjack runs only
        // after the class check.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.IncreaseBountifulTreesLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.LearnBountifulTrees();
        }
    }
}
