/*
 * Weapon skill that shortens the axe's charging time by the inspector value for the skill's
 * current level, from 1 to 3.
 */
using UnityEngine;

public class Focus : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects the current weapon to be an Axe; a level outside 1 to 3 changes nothing.
        Axe axe = _currentWeapon as Axe;
        if (currentLevel == 1)
        {
            axe.DecreaseChargingTime(level1Increase);
        }
        else if (currentLevel == 2)
        {
            axe.DecreaseChargingTime(level2Increase);
        }
        else if (currentLevel == 3)
        {
            axe.DecreaseChargingTime(level3Increase);
        }
    }
}
