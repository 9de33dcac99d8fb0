/*
 * Weapon skill that, at level 1 only, raises by one how many times a WaterbombelonWeapon waters
 * crops; other levels add nothing.
 */
using FMODUnity;
using UnityEngine;

public class SugaryJuice : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		if (this.currentLevel == 1)
		{
			(_currentWeapon as WaterbombelonWeapon).IncreaseHowManyTimesCropsAreWatered(1);
		}
	}
}
