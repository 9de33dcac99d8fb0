/*
 * Weapon skill that runs the base effect and then sets a WaterbombelonWeapon's explosion size
 * multiplier from one of five per-level fields, chosen by currentLevel.
 */
using FMODUnity;
using UnityEngine;

public class JuicyBurst : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		WaterbombelonWeapon waterbombelonWeapon = _currentWeapon as WaterbombelonWeapon;
		// Level 4, for example, fails the first three checks and passes level4Increase; a level
		// outside 1 to 5 sets nothing.
		if (this.currentLevel == 1)
		{
			waterbombelonWeapon.SetExplosionSizeMultiplier(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			waterbombelonWeapon.SetExplosionSizeMultiplier(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			waterbombelonWeapon.SetExplosionSizeMultiplier(this.level3Increase);
			return;
		}
		if (this.currentLevel == 4)
		{
			waterbombelonWeapon.SetExplosionSizeMultiplier(this.level4Increase);
			return;
		}
		if (this.currentLevel == 5)
		{
			waterbombelonWeapon.SetExplosionSizeMultiplier(this.level5Increase);
		}
	}

	/// <summary>
	/// Only the field for the current level is passed; values for lower levels are not added to it
	/// here.
	/// </summary>
	public float level1Increase;

	public float level2Increase;

	public float level3Increase;

	public float level4Increase;

	public float level5Increase;
}
