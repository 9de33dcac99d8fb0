/*
 * Adds the integer spike count for the current skill level to the equipped Claymore, after the
 * base skill effect runs.
 */
using UnityEngine;

public class EarthDisplacer : WeaponSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        // Expects a Claymore, since the as-cast is null for any other weapon; levels outside 1 to
        // 3 add no spikes.
        Claymore claymore = _currentWeapon as Claymore;
        if (currentLevel == 1)
        {
            claymore.IncreaseSpikeAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            claymore.IncreaseSpikeAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            claymore.IncreaseSpikeAmount(level3Increase);
        }
    }
}
