/*
 * Weapon skill that gives the Chisel the marble crit-chance bonus configured for its current
 * level, 1 to 5, after the base WeaponSkill handling has run.
 */
using UnityEngine;

public class PrecisionMarble : WeaponSkill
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
            chiselWeapon.SetMarbleCritChanceBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            chiselWeapon.SetMarbleCritChanceBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            chiselWeapon.SetMarbleCritChanceBonus(level3Increase);
        }
        else if (currentLevel == 4)
        {
            chiselWeapon.SetMarbleCritChanceBonus(level4Increase);
        }
        else if (currentLevel == 5)
        {
            chiselWeapon.SetMarbleCritChanceBonus(level5Increase);
        }
    }
}
