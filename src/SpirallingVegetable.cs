/*
 * Weapon skill that runs the base skill effect and then sets a CarrodrillWeapon's damage bonus per
 * hit to the amount for its current level, 1 to 5.
 */
using FMODUnity;
using UnityEngine;

public class SpirallingVegetable : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		CarrodrillWeapon carrodrillWeapon = _currentWeapon as CarrodrillWeapon;
		// At level 3, for example, the first two checks fail and level3Increase is passed; levels
		// outside 1 to 5 pass nothing.
		if (this.currentLevel == 1)
		{
			carrodrillWeapon.SetDamageBonusPerHit(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			carrodrillWeapon.SetDamageBonusPerHit(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			carrodrillWeapon.SetDamageBonusPerHit(this.level3Increase);
			return;
		}
		if (this.currentLevel == 4)
		{
			carrodrillWeapon.SetDamageBonusPerHit(this.level4Increase);
			return;
		}
		if (this.currentLevel == 5)
		{
			carrodrillWeapon.SetDamageBonusPerHit(this.level5Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;

	public float level4Increase;

	public float level5Increase;
}
