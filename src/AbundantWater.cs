/*
 * Weapon skill that, each time it is applied, raises the player's watering can skill damage by the
 * amount set for its current level. It reaches the WateringCan through the Farmer's special skill
 * info.
 */
using UnityEngine;

public class AbundantWater : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // The player must be a Farmer whose special skill is a WateringCan, because each as-cast
        // yields null otherwise.
        WateringCan wateringCan = (StageManager.instance.player as Farmer).GetSpecialSkillInfo() as WateringCan;

        // Only levels 1 to 5 add anything, and each call applies just the current level's value.
        if (currentLevel == 1)
        {
            wateringCan.IncreaseSkillDamage(level1Increase);
        }
        else if (currentLevel == 2)
        {
            wateringCan.IncreaseSkillDamage(level2Increase);
        }
        else if (currentLevel == 3)
        {
            wateringCan.IncreaseSkillDamage(level3Increase);
        }
        else if (currentLevel == 4)
        {
            wateringCan.IncreaseSkillDamage(level4Increase);
        }
        else if (currentLevel == 5)
        {
            wateringCan.IncreaseSkillDamage(level5Increase);
        }
    }
}
