/*
 * Weapon skill that runs the base effect and then turns off the CarrodrillWeapon's dashes and
 * raises its number of hits by a fixed 3, at any level.
 */
using FMODUnity;
using UnityEngine;

public class PowerDrill : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		CarrodrillWeapon carrodrillWeapon = _currentWeapon as CarrodrillWeapon;
		carrodrillWeapon.DeactivateDashes();
		carrodrillWeapon.IncreaseNumberOfHits(3);
	}
}
