/*
 * Weapon skill that runs the base effect and then increases a BroccammerWeapon's stun chance on
 * normal attacks by the amount tied to its current level, 1 to 5.
 */
using FMODUnity;
using UnityEngine;

public class SturdyStem : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		BroccammerWeapon broccammerWeapon = _currentWeapon as BroccammerWeapon;
		// At most one branch runs, and each returns after its call; a level outside 1 to 5 makes
		// no increase.
		if (this.currentLevel == 1)
		{
			broccammerWeapon.IncreaseStunChanceOnNormalAttack(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			broccammerWeapon.IncreaseStunChanceOnNormalAttack(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			broccammerWeapon.IncreaseStunChanceOnNormalAttack(this.level3Increase);
			return;
		}
		if (this.currentLevel == 4)
		{
			broccammerWeapon.IncreaseStunChanceOnNormalAttack(this.level4Increase);
			return;
		}
		if (this.currentLevel == 5)
		{
			broccammerWeapon.IncreaseStunChanceOnNormalAttack(this.level5Increase);
		}
	}

	/// <summary>
	/// Per-level amounts set on the asset; only the one for the current level is used in a call.
	/// </summary>
	public float level1Increase;

	public float level2Increase;

	public float level3Increase;

	public float level4Increase;

	public float level5Increase;
}
