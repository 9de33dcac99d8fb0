/*
 * Weapon skill that enlarges the shockwave of the player's PatientFishing special skill. It adds
 * the inspector amount for the current level, 1 to 3, to the shockwave size multiplier; other
 * levels add nothing.
 */
using UnityEngine;

public class EnhancedBobberShockwave : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // The special skill is reached through the stage's player, not the passed weapon, and both
        // casts throw if the player is not a Fisherman or its special skill is not PatientFishing.
        PatientFishing specialSkill = (PatientFishing)((Fisherman)StageManager.instance.player).GetSpecialSkillInfo();
        if (currentLevel == 1)
        {

            specialSkill.IncreaseShockwaveSizeMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            specialSkill.IncreaseShockwaveSizeMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            specialSkill.IncreaseShockwaveSizeMultiplier(level3Increase);
        }
    }
}
