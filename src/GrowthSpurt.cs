/*
 * Forwards this skill to the player when its class is Farmer: applying it calls the Growth Spurt
 * learn step, and each level-up, after the base level-up, raises that level.
 */
using System.Collections.Generic;

public class GrowthSpurt : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).IncreaseGrowthSpurtLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).LearnGrowthSpurt();
        }
    }
}
