/*
 * Weapon skill that gives the Chisel the wood crit-chance bonus configured for its current level,
 * 1 to 5, after the base WeaponSkill handling has run.
 */
using UnityEngine;

public class PrecisionWood : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // The current weapon must be a Chisel, because the cast gives null for other weapons; a
        // level outside 1 to 5 passes no bonus.
        Chisel chiselWeapon = _currentWeapon as Chisel;
        if (currentLevel == 1)
        {
            chiselWeapon.SetWoodCritChanceBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            chiselWeapon.SetWoodCritChanceBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            chiselWeapon.SetWoodCritChanceBonus(level3Increase);
        }
        else if (currentLevel == 4)
        {
            chiselWeapon.SetWoodCritChanceBonus(level4Increase);
        }
        else if (currentLevel == 5)
        {
            chiselWeapon.SetWoodCritChanceBonus(level5Increase);
        }
    }
}
