/*
 * Weapon skill that sets the watering can's water swipe size multiplier to the value for levels 1
 * to 3.
 */
using FMODUnity;
using UnityEngine;

public class ImprovedWateringCanRange : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		// The WateringCan is not the passed weapon; it comes from the special skill info of
		// StageManager.instance.player taken as a Farmer.
		WateringCan wateringCan = (StageManager.instance.player as Farmer).GetSpecialSkillInfo() as WateringCan;
		if (this.currentLevel == 1)
		{
			wateringCan.SetWaterSwipeSizeMultiplier(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			wateringCan.SetWaterSwipeSizeMultiplier(this.level2Increase);
			return;
		}
		// A level outside 1 to 3 makes no call.
		if (this.currentLevel == 3)
		{
			wateringCan.SetWaterSwipeSizeMultiplier(this.level3Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;
}
