/*
 * Weapon skill that passes the axe a whole-number hatchet tree explosion damage chosen by the
 * skill's current level, from 1 to 3.
 */
using UnityEngine;

public class StrongTeeth : WeaponSkill
{
    public int level1Damage;
    public int level2Damage;
    public int level3Damage;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects the current weapon to be an Axe; a level outside 1 to 3 passes nothing.
        Axe axe = _currentWeapon as Axe;
        if (currentLevel == 1)
        {
            axe.SetHatchetTreeExplosionParameters(level1Damage);
        }
        else if (currentLevel == 2)
        {
            axe.SetHatchetTreeExplosionParameters(level2Damage);
        }
        else if (currentLevel == 3)
        {
            axe.SetHatchetTreeExplosionParameters(level3Damage);
        }
    }
}
