/*
 * Weapon skill that runs the base effect and then shortens a ChillingMintWeapon's time between
 * hits by the amount stored for its current level, 1 to 3.
 */
using FMODUnity;
using UnityEngine;

public class IntenseBlizzard : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		ChillingMintWeapon chillingMintWeapon = _currentWeapon as ChillingMintWeapon;
		// Each matching branch returns at once; a level outside 1 to 3 decreases nothing.
		if (this.currentLevel == 1)
		{
			chillingMintWeapon.DecreaseTimeBetweenHits(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			chillingMintWeapon.DecreaseTimeBetweenHits(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			chillingMintWeapon.DecreaseTimeBetweenHits(this.level3Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;
}
