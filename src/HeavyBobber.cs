/*
 * Rod skill that adds the inspector amount for the current level, 1 to 3, to the equipped fishing
 * rod's bobber impact damage bonus; levels above 3 add nothing.
 */
using UnityEngine;

public class HeavyBobber : WeaponSkill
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

            rod.IncreaseBobberImpactDamageBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            rod.IncreaseBobberImpactDamageBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            rod.IncreaseBobberImpactDamageBonus(level3Increase);
        }
    }
}
