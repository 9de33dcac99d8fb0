/*
 * Active skill that spawns one to four orbiting button projectiles around the character. Level-ups
 * raise the button count and add 2 seconds to the orbit at level 3. At level 5 the buttons fly
 * outward when the orbit ends, and each projectile gets these values at spawn. A pending Custom
 * Fitting charge is spent once per cast and makes every button of that cast a guaranteed crit.
 */
using UnityEngine;
using System;
using UnityEngine.InputSystem;

public class ButtonMayhem : CharacterSkill
{
	public GameObject projectilePrefab;

	public float buttonRotationSpeed;

	public float buttonRotationDuration = 4f;

	private int buttonAmount = 1;

	private bool shouldShootButtons;

	public override void LevelUpSkill()
	{
		base.LevelUpSkill();
		if (currentLevel == 2)
		{
			buttonAmount = 2;
		}
		else if (currentLevel == 3)
		{
			buttonRotationDuration += 2f;
		}
		else if (currentLevel == 4)
		{
			buttonAmount = 3;
		}
		else if (currentLevel == 5)
		{
			buttonAmount = 4;
			shouldShootButtons = true;
		}
	}

	public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
	{
		float critChance = _critChance;
		if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
		{
			Seamstress seamstress = StageManager.instance.player as Seamstress;
			if (seamstress.IsCustomFittingActive())
			{
				seamstress.SpendCustomFitting();
				critChance = 1f;
			}
		}
		// Only the first button starts the looping sound, so extra buttons do not stack it; the
		// others start at 135, 30 and -30.
		SpawnProjectile(0f, critChance, characterTransform, playSound: true);
		if (buttonAmount >= 2)
		{
			SpawnProjectile(135f, critChance, characterTransform, playSound: false);
		}
		if (buttonAmount >= 3)
		{
			SpawnProjectile(30f, critChance, characterTransform, playSound: false);
		}
		if (buttonAmount >= 4)
		{
			SpawnProjectile(-30f, critChance, characterTransform, playSound: false);
		}
		isInCooldown = true;
	}

	private void SpawnProjectile(float initialRotation, float critChance, Transform characterTransform, bool playSound)
	{
		// Each button spawns 0.16 above the character, the same height its orbit is centred on.
		UnityEngine.Object.Instantiate(projectilePrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z), Quaternion.identity).GetComponent<ButtonMayhemProjectile>().SetParameters(skillDamage, critChance, initialRotation, buttonRotationSpeed, buttonRotationDuration, shouldShootButtons, characterTransform, playSound);
	}
}
