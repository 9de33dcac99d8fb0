/*
 * Passive skill that adds 0.1 to the player's block chance when first applied and again on every
 * level-up, so the levels stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThimbleArmor : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.BlockChance, 0.1f);
    }

    public override void ApplySkillEffect(CharacterStats characterStats, Weapon _currentWeapon, List<CharacterSkill> activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.BlockChance, 0.1f);
    }

}
