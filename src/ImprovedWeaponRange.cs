/*
 * A weapon skill that first runs the base skill logic and then sets the current weapon's swipe
 * size multiplier from the value configured for its level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ImprovedWeaponRange", menuName = "SmithingSystem/ImprovedWeaponRange")]
public class ImprovedWeaponRange : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The value replaces the multiplier instead of adding to it, so each level's field must
        // hold the full total; level 2, for example, uses level2Increase alone. Levels outside 1
        // to 5 leave the multiplier unchanged.
        if (currentLevel == 1)
        {
            _currentWeapon.weaponSwipeSizeMultiplier = level1Increase;
        }
        else if (currentLevel == 2)
        {
            _currentWeapon.weaponSwipeSizeMultiplier = level2Increase;
        }
        else if (currentLevel == 3)
        {
            _currentWeapon.weaponSwipeSizeMultiplier = level3Increase;
        }
        else if (currentLevel == 4)
        {
            _currentWeapon.weaponSwipeSizeMultiplier = level4Increase;
        }
        else if (currentLevel == 5)
        {
            _currentWeapon.weaponSwipeSizeMultiplier = level5Increase;
        }
    }
}
