/*
 * Statue summoned by SelfPortrait that, once sculpted to completion, repeatedly strikes other
 * statues in range. DefineParameters must run right after instantiation to set the damage, attack
 * count, target count, interval and range. Update then drives a small state machine: it plays
 * "Attack" and counts it, waits in the between-attacks state after AttackFinished, and repeats
 * until amountOfAttacks is reached, then plays "Vanish". HitStatues applies a single sculpt to
 * nearby statues, and VanishFinished returns a use to the skill before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class SelfPortraitStatue : SculptorStatue
{
	public SoundEffectsManager soundEffectsManager;

	/// <summary>
	/// Reused scratch list, cleared at the start of each HitStatues call.
	/// </summary>
	private List<Collider2D> currentStatuesInRange = new List<Collider2D>();

	private float damageIntervalsDelay;
	private float currentDamageElapsedTime = 0f;
	private int amountOfAttacks;
	private int currentAttacksDone;
	private int amountOfStatues;
	private bool isMaxLevel;

	private SelfPortrait statueSkill;

	private bool isAttacking;
	private bool isBetweenAttacks;

	private int impactLevel;
	private float impactKnockback;
	private int skillDamage;
	private float critChance;
	private float skillRange;

	private Collider2D[] statuesInRange;

	private int skillID;

	private void Update()
	{
		// Before completion, the statue only runs the base off-screen fade logic.
		if (isComplete)
		{
			if (currentAttacksDone < amountOfAttacks)
			{
				if (!isBetweenAttacks)
				{
					// isAttacking stays true until AttackFinished clears it, so each attack is
					// counted once.
					if (!isAttacking)
					{
						isAttacking = true;
						currentAttacksDone += 1;

						animator.Play("Attack", 0, 0f);
					}
				}
				else
				{
					currentDamageElapsedTime += Time.deltaTime;

					// For example, with a 0.5 second delay the next attack starts on the first
					// frame after 0.5 seconds in the between-attacks state.
					if (currentDamageElapsedTime > damageIntervalsDelay)
					{
						currentDamageElapsedTime = 0;
						isBetweenAttacks = false;
					}
				}
			}
			else
			{
				// Waits for the last attack to finish before playing "Vanish".
				if (!isAttacking)
				{
					animator.Play("Vanish");
				}
			}
		}
		else
		{
			ProcessFadeTimer();
		}
	}

	public void DefineParameters(SelfPortrait _statueSkill, int _skillDamage, float _critChance, int _impactLevel, float _impactKnockback, int _sculptsNeededToComplete, int _amountOfAttacks, int _amountOfStatues, bool _isMaxLevel, float _damageIntervalsDelay, float _skillRange, int _skillID)
	{
		skillDamage = _skillDamage;
		critChance = _critChance;
		skillRange = _skillRange;
		impactLevel = _impactLevel;
		impactKnockback = _impactKnockback;

		statueSkill = _statueSkill;
		sculptsNeededToComplete = _sculptsNeededToComplete;
		amountOfAttacks = _amountOfAttacks;
		amountOfStatues = _amountOfStatues;
		damageIntervalsDelay = _damageIntervalsDelay;
		skillID = _skillID;
		isMaxLevel = _isMaxLevel;

		// Five-hit indicator starting at zero progress.
		completionUI.UpdateIndicator(true, 0);

		(StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1, false);
	}

	private void HitStatues()
	{
		currentStatuesInRange.Clear();

		// The circle centre is 0.16 units above the pivot. Only colliders on the "Statue" layer
		// are found, so completed statues, including this one, are excluded.
		statuesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Statue"));

		for (int i = 0; i < statuesInRange.Length; i++)
		{
			currentStatuesInRange.Add(statuesInRange[i]);
		}

		if (currentStatuesInRange.Count > 0)
		{
			// At max level every statue in range is hit. Otherwise up to amountOfStatues distinct
			// statues are picked at random.
			if (isMaxLevel)
			{
				for (int i = 0; i < currentStatuesInRange.Count; i++)
				{
					SculptorStatue statue = currentStatuesInRange[i].GetComponent<SculptorStatue>();
					Vector3 direction = (statue.transform.position - transform.position).normalized;
					// Rotation points from this statue to the target. A target directly above
					// gives 90 degrees.
					Vector3 rotationAmount = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);
					// Uses the overload without status effects, with zero crit bonuses, a size
					// multiplier of 1 and no chain reaction.
					statue.SculptStatue(1, skillDamage, critChance, rotationAmount, impactLevel, impactKnockback, false, skillID, 0f, 0f, 1f);
				}
			}
			else
			{
				for (int i = 0; i < amountOfStatues; i++)
				{
					if (currentStatuesInRange.Count > 0)
					{
						int hitIndex = Random.Range(0, currentStatuesInRange.Count);
						SculptorStatue statue = currentStatuesInRange[hitIndex].GetComponent<SculptorStatue>();

						Vector3 direction = (statue.transform.position - transform.position).normalized;
						Vector3 rotationAmount = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);
						statue.SculptStatue(1, skillDamage, critChance, rotationAmount, impactLevel, impactKnockback, false, skillID, 0f, 0f, 1f);
						// Removing the picked entry keeps picks distinct. For example, with 2
						// picks and 5 statues in range, two different statues are hit. With only 1
						// in range, the second pick is skipped.
						currentStatuesInRange.RemoveAt(hitIndex);
					}
				}
			}
		}
	}

	protected override void VanishFinished()
	{
		base.VanishFinished();
		statueSkill.DecreaseAmountOfSummonedStatues();
		Destroy(gameObject);
	}

	protected override void CompleteStatue()
	{
		base.CompleteStatue();
		soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Self_Portrait");
	}

	/// <summary>
	/// Ends the current attack, enters the wait state and resets the animator to the "Stage 5"
	/// pose.
	/// </summary>
	private void AttackFinished()
	{
		isBetweenAttacks = true;
		isAttacking = false;
		animator.Play("Stage 5", 0, 0f);
	}
}
