/*
 * Weapon skill that shortens the time between shots of the equipped CorntlingGunWeapon by the
 * amount set for its current level, from 1 to 3; any other level changes nothing.
 */
using UnityEngine;

public class ButteredCorn : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The passed weapon must be a CorntlingGunWeapon, or this cast gives null.
        CorntlingGunWeapon corntlingGunWeapon = _currentWeapon as CorntlingGunWeapon;

        if (currentLevel == 1)
        {
            corntlingGunWeapon.DecreaseTimeBetweenShots(level1Increase);
        }
        else if (currentLevel == 2)
        {
            corntlingGunWeapon.DecreaseTimeBetweenShots(level2Increase);
        }
        else if (currentLevel == 3)
        {
            corntlingGunWeapon.DecreaseTimeBetweenShots(level3Increase);
        }
    }
}
