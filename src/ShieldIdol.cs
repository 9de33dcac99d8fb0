/*
 * Temporary idol that buffs an area for skillDuration seconds and then plays "Vanish" and destroys
 * itself. DefineParameters scales the area visuals, optionally installs a block buff on a private
 * copy, shields the player once, sets up the healing area and records the placement. When
 * shockwaves are enabled, a stun-only shockwave spawns on placement, then every sixth of the
 * duration, and once more when the idol starts vanishing.
 */
using UnityEngine;

public class ShieldIdol : MonoBehaviour
{
	public ParticleSystem buffParticle;
	public Transform buffAreaIndicator;
	public Animator animator;

	public GameObject shockwavePrefab;

	public SoundEffectsManager soundEffectsManager;

	public StunDebuff stunDebuff;
	public ShieldBuff shieldBuff;
	public StatBuff blockBuff;
	public BuffAreaCollider buffAreaCollider;
	public HealingArea healingArea;

	/// <summary>
	/// Lifetime counter. It stops advancing once vanishing starts, so the vanish branch runs once.
	/// </summary>
	float elapsedTime;

	float skillDuration;
	float skillAreaMultiplier;
	int skillDamage;
	float blockBuffChance;

	private bool isMaxLevel;
	bool isVanishing;
	bool shouldGiveShield;

	bool isShockwaveActivated;
	float knockbackStrength;
	float timeBetweenKnockbacks;
	float knockbackElapsedTime;

	private void Update()
	{
		if (!isVanishing)
		{
			elapsedTime += Time.deltaTime;

			if (elapsedTime > skillDuration)
			{
				isVanishing = true;

				if (isShockwaveActivated)
				{
					SpawnShockwave();
				}

				// Clears the healing area's list as the idol starts to vanish.
				healingArea.ClearList();

				animator.Play("Vanish");
			}
			else
			{
				if (isShockwaveActivated)
				{
					knockbackElapsedTime += Time.deltaTime;

					// For example, with a 6 second duration a shockwave fires roughly every
					// second. This is in addition to the shockwave on placement and the one at
					// vanish.
					if (knockbackElapsedTime > timeBetweenKnockbacks)
					{
						knockbackElapsedTime = 0;

						animator.Play("Effect");

						if (isShockwaveActivated)
						{
							SpawnShockwave();
						}
					}
				}
			}
		}
	}

	public void DefineParameters(int _skillDamage, float _skillDuration, float _skillAreaMultiplier, float _blockBuffChance, bool _shouldGiveShield, bool _isKnockbackActivated, float skillKnockback, bool _isMaxLevel, float _healChance)
	{
		skillDuration = _skillDuration;
		skillAreaMultiplier = _skillAreaMultiplier;
		blockBuffChance = _blockBuffChance;
		shouldGiveShield = _shouldGiveShield;
		isShockwaveActivated = _isKnockbackActivated;
		knockbackStrength = skillKnockback;
		skillDamage = _skillDamage;
		isMaxLevel = _isMaxLevel;

		// Scales multiply the existing values, so calling this twice would compound them. A 1.5
		// multiplier applied twice gives 2.25.
		buffAreaIndicator.localScale *= skillAreaMultiplier;

		ParticleSystem.ShapeModule shape = buffParticle.shape;
		shape.scale *= skillAreaMultiplier;

		timeBetweenKnockbacks = skillDuration / 6;

		if (blockBuffChance > 0)
		{
			// Works on a copy so that setting effectStrength does not change the referenced buff
			// object.
			blockBuff = Instantiate(blockBuff);
			blockBuff.effectStrength = blockBuffChance;
			buffAreaCollider.SetStatusEffect(blockBuff, true);
		}

		if (shouldGiveShield)
		{
			// The shield goes straight to the player once, whatever the player's position.
			StageManager.instance.player.ApplyStatusEffect(shieldBuff);
		}

		healingArea.DefineHealingAreaParameters(_healChance);

		if (isShockwaveActivated)
		{
			SpawnShockwave();
		}

		(StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfIconsPlaced(1);
	}

	private void SpawnShockwave()
	{
		GameObject shockwave = Instantiate(shockwavePrefab, transform.position, Quaternion.identity);
		shockwave.transform.localScale *= skillAreaMultiplier;
		// The shockwave gets zero damage values and only carries the stun debuff.
		shockwave.GetComponentInChildren<SkillDamageCollider>().SetAttributes(0, 0, 0, null, false);
		shockwave.GetComponentInChildren<SkillDamageCollider>().SetStatusEffect(stunDebuff, 0.35f, false);
	}

	private void VanishFinished()
	{
		Destroy(gameObject);
	}
}
