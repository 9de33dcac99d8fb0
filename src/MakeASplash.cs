/*
 * Rod skill that enlarges the bobber impact area by adding the inspector amount for the current
 * level, 1 to 3, to the rod's impact size multiplier.
 */
using UnityEngine;

public class MakeASplash : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // The cast throws InvalidCastException when the passed weapon is not a FishingRod.
        FishingRod rod = (FishingRod)_currentWeapon;
        if (currentLevel == 1)
        {

            rod.IncreaseBobberImpactSizeMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            rod.IncreaseBobberImpactSizeMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            rod.IncreaseBobberImpactSizeMultiplier(level3Increase);
        }
    }
}
