/*
 * Weapon skill that runs the base effect and then sets an EarthyThymeWeapon's defense break chance
 * to the value stored for its current level.
 */
using FMODUnity;
using UnityEngine;

public class PulverizingLand : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		EarthyThymeWeapon earthyThymeWeapon = _currentWeapon as EarthyThymeWeapon;
		// Levels 1 to 3 each pick one field, and each branch returns after its call; any other
		// level sets no chance.
		if (this.currentLevel == 1)
		{
			earthyThymeWeapon.SetDefBreakChance(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			earthyThymeWeapon.SetDefBreakChance(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			earthyThymeWeapon.SetDefBreakChance(this.level3Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;
}
