/*
 * Sets the cooldown of the player's Blacksmith special command to the value for this skill's
 * current level, after the base skill effect runs.
 */
using UnityEngine;

public class BlacksmithGrit : WeaponSkill
{
    public float level1Cooldown;
    public float level2Cooldown;
    public float level3Cooldown;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The command comes from the stage's player, not from the passed weapon; the as-cast is
        // null unless it is a BlacksmithSpecialCommand.
        BlacksmithSpecialCommand blacksmithSpecialCommand = StageManager.instance.player.GetSpecialSkillInfo() as BlacksmithSpecialCommand;
        // Levels outside 1 to 3 set no cooldown.
        if (currentLevel == 1)
        {
            blacksmithSpecialCommand.SetBlacksmithGritCooldown(level1Cooldown);
        }
        else if (currentLevel == 2)
        {
            blacksmithSpecialCommand.SetBlacksmithGritCooldown(level2Cooldown);
        }
        else if (currentLevel == 3)
        {
            blacksmithSpecialCommand.SetBlacksmithGritCooldown(level3Cooldown);
        }
    }
}
