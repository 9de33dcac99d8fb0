/*
 * A weapon skill that first runs the base skill logic and then passes the chef knife the
 * cutting-wave size for its current level. The weapon must be a ChefKnife, and levels outside 1 to
 * 3 change nothing.
 */
using UnityEngine;

public class GreaterCuttingWaves : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

        base.ApplySkillEffect(_characterStats, _currentWeapon);

        ChefKnife currentChefKnife = _currentWeapon as ChefKnife;

        if (currentLevel == 1)
        {
            currentChefKnife.SetCuttingWaveSize(level1Increase);

        }
        else if (currentLevel == 2)
        {
            currentChefKnife.SetCuttingWaveSize(level2Increase);

        }
        else if (currentLevel == 3)
        {
            currentChefKnife.SetCuttingWaveSize(level3Increase);
        }

    }

}
