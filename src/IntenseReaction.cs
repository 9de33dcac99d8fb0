/*
 * Weapon skill asset that raises the equipped Vial's maximum skill damage by the amount set for
 * the current level; the weapon must be a Vial.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IntenseReaction", menuName = "SmithingSystem/IntenseReaction")]
public class IntenseReaction : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;

        // Levels outside 1 to 3 match no branch and add nothing.
        if (currentLevel == 1)
        {
            vial.IncreaseSkillDamageMax(level1Increase);
        }
        else if (currentLevel == 2)
        {
            vial.IncreaseSkillDamageMax(level2Increase);
        }
        else if (currentLevel == 3)
        {
            vial.IncreaseSkillDamageMax(level3Increase);
        }
    }
}
