/*
 * Raises the player's magnet radius stat by 0.3 when learned, 0.3 more on reaching level 2 and 0.4
 * on level 3, 1.0 in total; other levels add nothing.
 */
using System.Collections.Generic;

public class MagnetRadiusPassive : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            StageManager.instance.player.IncreaseStatus(StatName.MagnetRadius, 0.3f);
        }
        else if (currentLevel == 3)
        {
            StageManager.instance.player.IncreaseStatus(StatName.MagnetRadius, 0.4f);
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        StageManager.instance.player.IncreaseStatus(StatName.MagnetRadius, 0.3f);
    }
}
