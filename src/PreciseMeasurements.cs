/*
 * Adds 0.1 to the player's critical chance stat when learned and 0.05 more with each level-up.
 */
using System.Collections.Generic;

public class PreciseMeasurements : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.CriticalChance, 0.05f);
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon currentWeapon, List<CharacterSkill> activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.CriticalChance, 0.1f);
    }
}
