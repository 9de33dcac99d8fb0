/*
 * Increases the equipped Spear's point-collider damage bonus by the amount set for the current
 * skill level, once the base skill effect has run.
 */
using UnityEngine;

public class SharperPoint : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects a Spear; any other weapon makes the as-cast null.
        Spear spear = _currentWeapon as Spear;
        // Only levels 1 to 5 map to an amount; any other level leaves the Spear's bonus as it is.
        if (currentLevel == 1)
        {
            spear.IncreasePointColliderDamageBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            spear.IncreasePointColliderDamageBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            spear.IncreasePointColliderDamageBonus(level3Increase);
        }
        else if (currentLevel == 4)
        {
            spear.IncreasePointColliderDamageBonus(level4Increase);
        }
        else if (currentLevel == 5)
        {
            spear.IncreasePointColliderDamageBonus(level5Increase);
        }
    }
}
