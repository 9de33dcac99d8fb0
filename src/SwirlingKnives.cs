/*
 * A weapon skill that first runs the base skill logic and then gives the chef knife the
 * swirling-knife damage multiplier configured for its current level. The weapon must be a
 * ChefKnife, and levels outside 1 to 3 change nothing.
 */
using UnityEngine;

public class SwirlingKnives : WeaponSkill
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
            currentChefKnife.SetSwirlingKnifeDamageMultiplier(level1Increase);

        }
        else if (currentLevel == 2)
        {
            currentChefKnife.SetSwirlingKnifeDamageMultiplier(level2Increase);

        }
        else if (currentLevel == 3)
        {
            currentChefKnife.SetSwirlingKnifeDamageMultiplier(level3Increase);
        }

    }
}
