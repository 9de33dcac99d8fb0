/*
 * A weapon skill that first runs the base skill logic and then hands the chef knife the
 * cutting-wave damage multiplier configured for its current level.
 */
using UnityEngine;

public class CuttingWaves : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects the current weapon to be a ChefKnife; levels outside 1 to 3 change nothing.
        ChefKnife currentChefKnife = _currentWeapon as ChefKnife;

        if (currentLevel == 1)
        {
            currentChefKnife.SetCuttingWaveDamageMultiplier(level1Increase);

        }
        else if (currentLevel == 2)
        {
            currentChefKnife.SetCuttingWaveDamageMultiplier(level2Increase);

        }
        else if (currentLevel == 3)
        {
            currentChefKnife.SetCuttingWaveDamageMultiplier(level3Increase);
        }

    }
}
