/*
 * Weapon skill that sets the Chisel's sculpt-impact size bonus multiplier to the value configured
 * for its current level, 1 to 3.
 */
using UnityEngine;

public class GreaterSculptImpact : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // The cast gives null unless the current weapon is a Chisel; levels outside 1 to 3 change
        // nothing.
        Chisel chiselWeapon = _currentWeapon as Chisel;
        if (currentLevel == 1)
        {
            chiselWeapon.SetSculptImpactSizeBonusMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            chiselWeapon.SetSculptImpactSizeBonusMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            chiselWeapon.SetSculptImpactSizeBonusMultiplier(level3Increase);
        }
    }
}
