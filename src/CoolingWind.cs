/*
 * Weapon skill that raises the freezing chance of the equipped ChillingMintWeapon by the amount
 * set for its current level, from 1 to 5.
 */
using UnityEngine;

public class CoolingWind : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The weapon passed in must be a ChillingMintWeapon, because the as-cast gives null for
        // any other weapon.
        ChillingMintWeapon chillingMintWeapon = _currentWeapon as ChillingMintWeapon;

        // A level outside 1 to 5 matches no branch and leaves the chance unchanged.
        if (currentLevel == 1)
        {
            chillingMintWeapon.IncreaseFreezingChance(level1Increase);
        }
        else if (currentLevel == 2)
        {
            chillingMintWeapon.IncreaseFreezingChance(level2Increase);
        }
        else if (currentLevel == 3)
        {
            chillingMintWeapon.IncreaseFreezingChance(level3Increase);
        }
        else if (currentLevel == 4)
        {
            chillingMintWeapon.IncreaseFreezingChance(level4Increase);
        }
        else if (currentLevel == 5)
        {
            chillingMintWeapon.IncreaseFreezingChance(level5Increase);
        }
    }
}
