/*
 * Passes the integer durability-use reduction for the current skill level to the equipped DualAxe,
 * after the base skill effect runs.
 */
using UnityEngine;

public class DualAxesExpertise : WeaponSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects a DualAxe, since the as-cast is null for any other weapon; levels outside 1 to 3
        // pass nothing.
        DualAxe dualAxe = _currentWeapon as DualAxe;
        if(currentLevel == 1)
        {
            dualAxe.SetDurabilityUseReduction(level1Increase);
        }
        else if(currentLevel == 2)
        {
            dualAxe.SetDurabilityUseReduction(level2Increase);
        }
        else if (currentLevel == 3)
        {
            dualAxe.SetDurabilityUseReduction(level3Increase);
        }
    }
}
