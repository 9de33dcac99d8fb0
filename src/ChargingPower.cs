/*
 * Weapon skill that sets the axe's charge damage bonus to the inspector value for the skill's
 * current level, from 1 to 3.
 */
using UnityEngine;

public class ChargingPower : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects the current weapon to be an Axe; a level outside 1 to 3 leaves the bonus
        // unchanged.
        Axe axe = _currentWeapon as Axe;
        if (currentLevel == 1)
        {
            axe.SetChargeDamageBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            axe.SetChargeDamageBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            axe.SetChargeDamageBonus(level3Increase);
        }
    }
}
