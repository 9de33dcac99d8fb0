/*
 * Passive that only forwards to the Chef player. Learning it turns on the Chef's sticky sugar
 * ability and each level-up raises its level; for any other class both methods do nothing.
 */
using System.Collections.Generic;

public class StickySugar : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Chef)
        {
            ((Chef)StageManager.instance.player).IncreaseStickySugarLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Chef)
        {
            ((Chef)StageManager.instance.player).LearnStickySugar();
        }
    }
}
