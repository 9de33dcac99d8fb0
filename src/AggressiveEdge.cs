/*
 * Raises the equipped Claymore's per-attack damage bonus by the amount set for the skill's current
 * level, after the base skill effect has run.
 */
using UnityEngine;

public class AggressiveEdge : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The current weapon is expected to be a Claymore; for any other weapon type the as-cast
        // gives null.
        Claymore claymore = _currentWeapon as Claymore;
        // Only levels 1 to 5 have an amount, so any other level leaves the Claymore unchanged.
        if (currentLevel == 1)
        {
            claymore.IncreaseDamagePerAttackBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            claymore.IncreaseDamagePerAttackBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            claymore.IncreaseDamagePerAttackBonus(level3Increase);
        }
        else if (currentLevel == 4)
        {
            claymore.IncreaseDamagePerAttackBonus(level4Increase);
        }
        else if (currentLevel == 5)
        {
            claymore.IncreaseDamagePerAttackBonus(level5Increase);
        }
    }
}
