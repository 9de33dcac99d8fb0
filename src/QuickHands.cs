/*
 * Adds 0.1 to the player's attack speed stat when learned and again on each level-up.
 */
using System.Collections.Generic;

public class QuickHands : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        StageManager.instance.player.IncreaseStatus(StatName.AttackSpeed, 0.1f);
    }

    public override void ApplySkillEffect(CharacterStats characterStats, Weapon _currentWeapon, List<CharacterSkill> activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.AttackSpeed, 0.1f);
    }
}
