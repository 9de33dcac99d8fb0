/*
 * Weapon skill that runs the base skill effect and then sets a BroccammerWeapon's healing chance
 * when eaten to the value for its current level.
 */
using FMODUnity;
using UnityEngine;

public class ExtraNutrientsBroccammer : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		BroccammerWeapon broccammerWeapon = _currentWeapon as BroccammerWeapon;
		// Levels 1 to 3 each map to one field, and each branch returns after its call; any other
		// level makes no call.
		if (this.currentLevel == 1)
		{
			broccammerWeapon.SetHealingChanceWhenEaten(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			broccammerWeapon.SetHealingChanceWhenEaten(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			broccammerWeapon.SetHealingChanceWhenEaten(this.level3Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;
}
