/*
 * Raises the animation speed of the player's Blacksmith special command by the amount for this
 * skill's current level, after the base skill effect runs.
 */
using UnityEngine;

public class FasterForging : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The command is read from the stage's player, not from the passed weapon; the as-cast is
        // null unless it is a BlacksmithSpecialCommand, and levels outside 1 to 3 apply nothing.
        BlacksmithSpecialCommand blacksmithSpecialCommand = StageManager.instance.player.GetSpecialSkillInfo() as BlacksmithSpecialCommand;
        if (currentLevel == 1)
        {
            blacksmithSpecialCommand.IncreaseAnimationSpeed(level1Increase);
        }
        else if (currentLevel == 2)
        {
            blacksmithSpecialCommand.IncreaseAnimationSpeed(level2Increase);
        }
        else if (currentLevel == 3)
        {
            blacksmithSpecialCommand.IncreaseAnimationSpeed(level3Increase);
        }
    }
}
