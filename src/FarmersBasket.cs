/*
 * Raises the farmer's stock when this skill is applied and again on each level-up, after the base
 * level-up has run; players of any other class are left unchanged.
 */
using System.Collections.Generic;

public class FarmersBasket : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).IncreaseFarmerStock();
        }
    }

    /// <summary>
    /// Applying the skill counts as one stock raise on its own.
    /// </summary>
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Farmer)
        {
            (StageManager.instance.player as Farmer).IncreaseFarmerStock();
        }
    }
}
