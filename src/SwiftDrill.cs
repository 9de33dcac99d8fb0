/*
 * Weapon skill that runs the base effect and then adds an extra dash to a CarrodrillWeapon at any
 * level.
 */
using FMODUnity;
using UnityEngine;

public class SwiftDrill : WeaponSkill
{
	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
	{
		base.ApplySkillEffect(_characterStats, _currentWeapon);
		(_currentWeapon as CarrodrillWeapon).AddExtraDash();
	}
}
