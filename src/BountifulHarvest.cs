/*
 * Forwards Bountiful Harvest to the Farmer: applying the skill calls LearnBountifulHarvest, and
 * each level-up raises the Farmer's level after the base level-up. For any other character class,
 * only the base level-up runs.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class BountifulHarvest : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).IncreaseBountifulHarvestLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).LearnBountifulHarvest();
        }
    }
}
