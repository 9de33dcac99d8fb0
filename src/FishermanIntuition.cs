/*
 * Raises the player's critical chance by 0.1 when the skill is applied and again on every
 * level-up. No class check is made, so this works for any character class.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "FishermanIntuition", menuName = "Player/Skill/FishermanIntuition")]
public class FishermanIntuition : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.CriticalChance, 0.1f, false);
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon currentWeapon, List<CharacterSkill> activeSkills)
    {

        StageManager.instance.player.IncreaseStatus(StatName.CriticalChance, 0.1f, false);

    }
}
