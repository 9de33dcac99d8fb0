/*
 * Rod skill that spreads one flat damage buff over more outcome tiers as it levels: good at level
 * 1, good and great at 2, and good, great and perfect at 3.
 */
using UnityEngine;

public class ImprovedOutcomeDamage : WeaponSkill
{
    public float damageBuff;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        FishingRod rod = (FishingRod)_currentWeapon;
        // Every branch passes the same damageBuff value, so only the number of tiers receiving it
        // grows from level to level.
        if (currentLevel == 1)
        {

            rod.IncreaseGoodOutcomeBonusDamage(damageBuff);
        }
        else if (currentLevel == 2)
        {
            rod.IncreaseGoodOutcomeBonusDamage(damageBuff);
            rod.IncreaseGreatOutcomeBonusDamage(damageBuff);
        }
        else if (currentLevel == 3)
        {
            rod.IncreaseGoodOutcomeBonusDamage(damageBuff);
            rod.IncreaseGreatOutcomeBonusDamage(damageBuff);
            rod.IncreasePerfectOutcomeBonusDamage(damageBuff);
        }
    }
}
