/*
 * Increases the equipped Spear's slow chance by the amount set for the skill's current level,
 * after the base effect runs.
 */
using UnityEngine;

public class CripplingBlow : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects a Spear, since the as-cast is null for other weapons; levels outside 1 to 3
        // change nothing.
        Spear spear = _currentWeapon as Spear;
        if (currentLevel == 1)
        {
            spear.IncreaseSlowChance(level1Increase);
        }
        else if (currentLevel == 2)
        {
            spear.IncreaseSlowChance(level2Increase);
        }
        else if (currentLevel == 3)
        {
            spear.IncreaseSlowChance(level3Increase);
        }
    }
}
