/*
 * Temporary idol that grants a weapon damage buff, and optionally an attack speed buff, inside an
 * area for skillDuration seconds. It then plays "Vanish" and destroys itself. DefineParameters
 * scales the area visuals, makes duration-less copies of both buffs with the given strengths, and
 * hands them to the area collider, which can also buff statues by the separate statue multiplier.
 */
using UnityEngine;

public class SwordIdol : MonoBehaviour
{
	public ParticleSystem buffParticle;
	public Transform buffAreaIndicator;
	public Animator animator;

	public SoundEffectsManager soundEffectsManager;

	public StatBuff weaponDamageBuff;
	public StatBuff attackSpeedBuff;
	public StatueBuffAreaCollider buffAreaCollider;

	/// <summary>
	/// Defaults to 1 but is always overwritten by DefineParameters.
	/// </summary>
	float attackSpeedBuffMultiplier = 1;
	float elapsedTime;

	float skillDuration;
	float skillAreaMultiplier;
	float attackBuffMultiplier;

	bool shouldBuffStatues;
	private bool isMaxLevel;
	bool isVanishing;

	private void Update()
	{
		if (!isVanishing)
		{
			elapsedTime += Time.deltaTime;

			// Checked only until vanishing starts, so "Vanish" is played once.
			if (elapsedTime > skillDuration)
			{
				isVanishing = true;
				animator.Play("Vanish");
			}
		}
	}

	public void DefineParameters(float _skillDuration, float _skillAreaMultiplier, float _attackBuffMultiplier, float _attackSpeedBuffMultiplier, bool _shouldBuffStatues, float _statueAttackBuffMultiplier, bool _isMaxLevel)
	{
		skillDuration = _skillDuration;
		skillAreaMultiplier = _skillAreaMultiplier;
		attackBuffMultiplier = _attackBuffMultiplier;
		attackSpeedBuffMultiplier = _attackSpeedBuffMultiplier;
		shouldBuffStatues = _shouldBuffStatues;
		isMaxLevel = _isMaxLevel;

		// Multiplies the existing scale, so this method is meant to run once per idol.
		buffAreaIndicator.localScale *= skillAreaMultiplier;

		ParticleSystem.ShapeModule shape = buffParticle.shape;
		shape.scale *= skillAreaMultiplier;

		// Copies keep the strength and duration changes off the referenced buff objects. With
		// hasDuration false, the buffs last while the area applies them.
		weaponDamageBuff = Instantiate(weaponDamageBuff);
		weaponDamageBuff.hasDuration = false;
		weaponDamageBuff.effectStrength = attackBuffMultiplier;

		attackSpeedBuff = Instantiate(attackSpeedBuff);
		attackSpeedBuff.hasDuration = false;
		attackSpeedBuff.effectStrength = attackSpeedBuffMultiplier;

		buffAreaCollider.SetStatusEffect(weaponDamageBuff, true, shouldBuffStatues, StatueBuffAreaCollider.StatueBuffType.DamageBuff, _statueAttackBuffMultiplier);

		// A multiplier of zero or less skips the speed buff entirely.
		if (attackSpeedBuffMultiplier > 0)
		{
			buffAreaCollider.SetStatusEffect(attackSpeedBuff, true);
		}

		(StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfIconsPlaced(1);
	}

	private void VanishFinished()
	{
		Destroy(gameObject);
	}
}
