/*
 * Statue placed by the NatureEmbrace skill that, once completed, holds enemies in place with
 * roots. EmbraceEnemies runs once, spawning a NatureEmbraceRoot on each enemy within skillRange.
 * Update counts down skillDuration while the embrace is active, triggers root attacks through
 * ProcessAttack, and finally stops every root and plays "AttackFinish". Damage changes through
 * IncreaseStatueDamage and DecreaseStatueDamage are pushed to live roots. VanishFinished returns a
 * use to the skill before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class TreeStatue : SculptorStatue
{
	public GameObject rootsPrefab;
	public GameObject damageEffect;
	public BleedingDebuff bleedingDebuff;
	public SoundEffectsManager soundEffectsManager;

	/// <summary>
	/// Roots spawned by the current embrace. The list is emptied by StopEmbracing.
	/// </summary>
	List<NatureEmbraceRoot> natureEmbraceRoots = new List<NatureEmbraceRoot>();
	bool isFirstAttack = true;

	float elapsedTime;

	float skillDuration;
	float skillRange;

	int skillDamage;
	float skillKnockback;
	float critChance;

	/// <summary>
	/// Fixed at DefineParameters so that buff increases and decreases scale from the original
	/// value, not the current one.
	/// </summary>
	int baseSkillDamage;
	float healChance;

	NatureEmbrace statueSkill;

	bool isEmbracingEnemies;
	bool isBetweenAttacks;
	float elapsedTimeBetweenAttacks;
	float damageIntervalsDelay;
	bool isMaxLevel;
	bool shouldCauseBleed;

	private void Update()
	{
		if (isComplete)
		{
			if (isEmbracingEnemies)
			{
				elapsedTime += Time.deltaTime;

				// When the duration ends, roots are released before the finish animation plays.
				if (elapsedTime > skillDuration)
				{
					isEmbracingEnemies = false;
					StopEmbracing();
					animator.Play("AttackFinish");
				}
				else
				{
					ProcessAttack();
				}
			}
		}
		else
		{
			ProcessFadeTimer();
		}
	}

	private void ProcessAttack()
	{
		// Without bleed, roots hold enemies but AttackEnemies is never triggered.
		if (shouldCauseBleed)
		{
			if (isMaxLevel)
			{
				if (isFirstAttack)
				{
					// The first strike waits 0.8 seconds into the embrace, in both branches.
					if (elapsedTime > 0.8f)
					{
						AttackEnemies();
						isFirstAttack = false;
						isBetweenAttacks = true;
					}
				}
				else
				{
					if (!isBetweenAttacks)
					{
						AttackEnemies();
						isBetweenAttacks = true;
					}
					else
					{
						elapsedTimeBetweenAttacks += Time.deltaTime;

						if (elapsedTimeBetweenAttacks > damageIntervalsDelay)
						{
							isBetweenAttacks = false;
							elapsedTimeBetweenAttacks = 0;
						}
					}
				}
			}
			else
			{
				if (isFirstAttack)
				{
					if (elapsedTime > 0.8f)
					{
						AttackEnemies();
						isFirstAttack = false;
					}
				}
			}
		}
	}

	public void DefineParameters(NatureEmbrace _statueSkill, int _skillDamage, float _skillKnockback, float _critChance, int _sculptsNeededToComplete, float _skillDuration, float _skillRange, bool _shouldCauseBleed, bool _isMaxLevel, float _healChance)
	{
		statueSkill = _statueSkill;
		sculptsNeededToComplete = _sculptsNeededToComplete;
		skillDamage = _skillDamage;
		skillKnockback = _skillKnockback;
		critChance = _critChance;
		skillDuration = _skillDuration;
		skillRange = _skillRange;
		shouldCauseBleed = _shouldCauseBleed;
		isMaxLevel = _isMaxLevel;
		baseSkillDamage = skillDamage;
		healChance = _healChance;

		// Spreads the later strikes over the time after the first. For example, a 4 second
		// duration gives (4 - 0.8) / 3, about 1.07 seconds between strikes.
		damageIntervalsDelay = (skillDuration - 0.8f) / 3f;

		completionUI.UpdateIndicator(true, 0);

		(StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1, false);
	}

	private void EmbraceEnemies()
	{
		// Guard so that repeated calls during one embrace do not spawn duplicate roots.
		if (isEmbracingEnemies)
		{
			return;
		}

		isEmbracingEnemies = true;

		soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Tree_Root");

		// Same offset circle as in SelfPortraitStatue, here masked to the "Enemy" layer. If no
		// enemy is in range, the embrace still runs its timer with no roots.
		Collider2D[] enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy"));

		for (int i = 0; i < enemiesInRange.Length; i++)
		{
			NatureEmbraceRoot root = Instantiate(rootsPrefab, enemiesInRange[i].transform.position, Quaternion.identity).GetComponent<NatureEmbraceRoot>();
			natureEmbraceRoots.Add(root);
			root.EmbraceEnemy(enemiesInRange[i].GetComponent<Enemy>(), bleedingDebuff, skillDamage, critChance, damageEffect, healChance);
		}
	}

	protected override void CompleteStatue()
	{
		base.CompleteStatue();
		soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Tree_Spawn");
	}

	private void AttackEnemies()
	{
		for (int i = 0; i < natureEmbraceRoots.Count; i++)
		{
			// Roots destroyed elsewhere compare equal to null and are skipped.
			if (natureEmbraceRoots[i] != null)
			{
				natureEmbraceRoots[i].AttackEnemy();
			}
		}
	}

	private void StopEmbracing()
	{
		for (int i = 0; i < natureEmbraceRoots.Count; i++)
		{
			if (natureEmbraceRoots[i] != null)
			{
				natureEmbraceRoots[i].StopEmbrace();
			}
		}

		natureEmbraceRoots.Clear();
	}

	protected override void VanishFinished()
	{
		base.VanishFinished();
		statueSkill.DecreaseAmountOfSummonedStatues();
		Destroy(gameObject);
	}

	public override void IncreaseStatueDamage(float damageMultiplier)
	{
		base.IncreaseStatueDamage(damageMultiplier);

		// Adds the rounded share of the base damage. For example, base 20 with 0.25 gives +5. A
		// matching DecreaseStatueDamage call subtracts the same 5 and restores the value.
		skillDamage += Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

		for (int i = 0; i < natureEmbraceRoots.Count; i++)
		{
			natureEmbraceRoots[i].UpdateRootDamage(skillDamage);
		}
	}

	public override void DecreaseStatueDamage(float damageMultiplier)
	{
		base.DecreaseStatueDamage(damageMultiplier);

		skillDamage -= Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

		for (int i = 0; i < natureEmbraceRoots.Count; i++)
		{
			natureEmbraceRoots[i].UpdateRootDamage(skillDamage);
		}
	}
}
