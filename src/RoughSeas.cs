/*
 * Rod skill that calls ActivateRoughSeas on the equipped fishing rod when the skill is at level 1
 * and does nothing at other levels.
 */
using UnityEngine;

public class RoughSeas : WeaponSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        FishingRod rod = (FishingRod)_currentWeapon;
        if (currentLevel == 1)
        {
            rod.ActivateRoughSeas();
        }
    }
}
