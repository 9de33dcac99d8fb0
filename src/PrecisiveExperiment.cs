/*
 * Weapon skill asset that increases the equipped Vial's center damage bonus by the value set for
 * its current level; the weapon must be a Vial.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrecisiveExperiment", menuName = "SmithingSystem/PrecisiveExperiment")]
public class PrecisiveExperiment : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;

        // Each call adds one level's value, so at level 4 only level4Increase is added, and levels
        // outside 1 to 5 add nothing.
        if (currentLevel == 1)
        {
            vial.IncreaseCenterDamageBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            vial.IncreaseCenterDamageBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            vial.IncreaseCenterDamageBonus(level3Increase);
        }
        else if (currentLevel == 4)
        {
            vial.IncreaseCenterDamageBonus(level4Increase);
        }
        else if (currentLevel == 5)
        {
            vial.IncreaseCenterDamageBonus(level5Increase);
        }
    }
}
