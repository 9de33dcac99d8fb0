/*
 * Weapon skill that runs the base effect and then lowers a CorntlingGunWeapon's movement speed
 * debuff by the amount configured for its current level, from one to five.
 */
using FMODUnity;
using UnityEngine;

public class CornyManeuver : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		CorntlingGunWeapon corntlingGunWeapon = _currentWeapon as CorntlingGunWeapon;
		// At most one level branch runs, and each returns so later checks are skipped; a level
		// outside 1 to 5 applies nothing.
		if (this.currentLevel == 1)
		{
			corntlingGunWeapon.DecreaseMovementSpeedDebuff(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			corntlingGunWeapon.DecreaseMovementSpeedDebuff(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			corntlingGunWeapon.DecreaseMovementSpeedDebuff(this.level3Increase);
			return;
		}
		if (this.currentLevel == 4)
		{
			corntlingGunWeapon.DecreaseMovementSpeedDebuff(this.level4Increase);
			return;
		}
		if (this.currentLevel == 5)
		{
			corntlingGunWeapon.DecreaseMovementSpeedDebuff(this.level5Increase);
		}
	}

	/// <summary>
	/// Per-level amounts set on the asset; only the one matching currentLevel is passed on.
	/// </summary>
	public float level1Increase;

	public float level2Increase;

	public float level3Increase;

	public float level4Increase;

	public float level5Increase;
}
