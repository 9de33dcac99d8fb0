/*
 * Weapon skill that runs the base skill effect and then sets an EarthyThymeWeapon's muddy patch
 * duration to the value for its current level, one of five.
 */
using FMODUnity;
using UnityEngine;

public class MuddyEarth : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		EarthyThymeWeapon earthyThymeWeapon = _currentWeapon as EarthyThymeWeapon;
		// Checks run from level 1 upward and the matching branch returns; level 5 is the last
		// check, so any level below 1 or above 5 makes no call.
		if (this.currentLevel == 1)
		{
			earthyThymeWeapon.SetMuddyPatchDuration(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			earthyThymeWeapon.SetMuddyPatchDuration(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			earthyThymeWeapon.SetMuddyPatchDuration(this.level3Increase);
			return;
		}
		if (this.currentLevel == 4)
		{
			earthyThymeWeapon.SetMuddyPatchDuration(this.level4Increase);
			return;
		}
		if (this.currentLevel == 5)
		{
			earthyThymeWeapon.SetMuddyPatchDuration(this.level5Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;

	public float level4Increase;

	public float level5Increase;
}
