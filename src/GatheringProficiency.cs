/*
 * Passive that raises the stage's material drop chance by 0.025 when applied and by another 0.025
 * at each level-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class GatheringProficiency : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        
        StageManager.instance.IncreaseMaterialDropChance(0.025f);
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        StageManager.instance.IncreaseMaterialDropChance(0.025f);
    }
}
