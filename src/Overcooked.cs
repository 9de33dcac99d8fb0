/*
 * Passive that only forwards to the Chef player. Learning it turns on the Chef's Overcooked state
 * and each level-up raises its level; for any other class both methods do nothing.
 */
using System.Collections.Generic;

public class Overcooked : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Chef)
        {
            ((Chef)StageManager.instance.player).IncreaseOvercookedLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Chef)
        {
            ((Chef)StageManager.instance.player).LearnOvercooked();
        }
    }
}
