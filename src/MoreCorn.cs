/*
 * Weapon skill that runs the base effect and then raises a CorntlingGunWeapon's ammo by a
 * whole-number amount chosen by its current level, 1 to 3.
 */
using FMODUnity;
using UnityEngine;

public class MoreCorn : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		CorntlingGunWeapon corntlingGunWeapon = _currentWeapon as CorntlingGunWeapon;
		// Only the current level's amount is passed in this call; levels outside 1 to 3 pass
		// nothing.
		if (this.currentLevel == 1)
		{
			corntlingGunWeapon.IncreaseAmmo(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			corntlingGunWeapon.IncreaseAmmo(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			corntlingGunWeapon.IncreaseAmmo(this.level3Increase);
		}
	}

	public int level1Increase;

	public int level2Increase;

	public int level3Increase;
}
