/*
 * Tracks how many sculpt hits a statue has received and completes it once a threshold is reached.
 * Each hit from SculptStatue or ReactToSculptingManeuver resets the off-screen fade timer, adds to
 * the count clamped at sculptsNeededToComplete, updates the completion indicator, plays the
 * matching "Stage N" animation state and spawns hit effects. SculptStatue also spawns a
 * SculptImpact child. Completion moves the object to the Default layer and reports the carving to
 * the stats manager. While incomplete, a statue that stays off screen for over 15 seconds fades
 * out through FadeStatue and then calls VanishFinished, which subclasses override to clean up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SculptorStatue : MonoBehaviour
{
	/// <summary>
	/// Passed to the stats manager on completion so carved statues are counted by material.
	/// </summary>
	public bool isWoodenStatue = true;

	[SerializeField]
	protected int sculptsNeededToComplete;

	[SerializeField]
	protected int currentAmountOfSculpts;

	/// <summary>
	/// Set once the target is reached. After that, every sculpt entry point returns early, so a
	/// statue completes only once.
	/// </summary>
	protected bool isComplete;
	public Transform sculptHitEffectSpawnPoint;
	public GameObject sculptHitEffect;
	public StatueCompletionUI completionUI;
	public bool isFiveHitCompletionStatue;
	public GameObject impactPrefab;
	public Animator animator;
	public SpriteRenderer statueSprite;
	public SpriteRenderer completionSprite;
	public GameObject statueExplosionPrefab;
	public GameObject explosionHitEffect;

	/// <summary>
	/// Written only by SetOffScreenStatus. The fade timer advances only while this is true.
	/// </summary>
	protected bool isOffScreen;
	protected float fadeTimer;
	protected bool isFading;

	/// <summary>
	/// Variant that also forwards status effects and their chances to the spawned impact. Otherwise
	/// it matches the overload below step for step.
	/// </summary>
	public virtual void SculptStatue(int amount, int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier, List<StatusEffect> statusEffects, List<float> chancesToApplyStatus, List<StatusEffect> afterDamageStatusEffects, List<float> chancesToApplyStatusAfterDamage)
	{
		if (isComplete || isFading)
		{
			return;
		}

		// Any hit restarts the 15 second off-screen countdown, so a statue that is being worked on
		// does not fade.
		ResetFadeTimer();

		currentAmountOfSculpts += amount;

		// Example: with 3 needed, 2 done and amount 2, the sum is 4, which is clamped to 3. The
		// statue completes and the animator plays "Stage 3".
		if (currentAmountOfSculpts >= sculptsNeededToComplete)
		{
			currentAmountOfSculpts = sculptsNeededToComplete;
			isComplete = true;
			// Moving off the "Statue" layer takes the completed statue out of overlap queries
			// masked to that layer, such as the one in SelfPortraitStatue.HitStatues.
			gameObject.layer = LayerMask.NameToLayer("Default");
			CompleteStatue();
		}

		completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfSculpts);

		// The state name comes from the clamped count, so the animator needs a "Stage N" state for
		// every value from 1 up to sculptsNeededToComplete.
		animator.Play("Stage " + currentAmountOfSculpts.ToString());

		SpawnImpact(weaponDamage, critChance, eulerAngles, impactLevel, impactKnockback, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus, _sculptImpactBonusSizeMultiplier, statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

		SpawnSculptHitEffect();
	}

	public virtual void SculptStatue(int amount, int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
	{
		if (isComplete || isFading)
		{
			return;
		}

		ResetFadeTimer();

		currentAmountOfSculpts += amount;

		if (currentAmountOfSculpts >= sculptsNeededToComplete)
		{
			currentAmountOfSculpts = sculptsNeededToComplete;
			isComplete = true;
			gameObject.layer = LayerMask.NameToLayer("Default");
			CompleteStatue();
		}

		completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfSculpts);

		animator.Play("Stage " + currentAmountOfSculpts.ToString());

		SpawnImpact(weaponDamage, critChance, eulerAngles, impactLevel, impactKnockback, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus, _sculptImpactBonusSizeMultiplier);

		SpawnSculptHitEffect();
	}

	/// <summary>
	/// Adds exactly one sculpt without spawning an impact. It returns false when the statue is
	/// already complete or fading, and true when the hit counted.
	/// </summary>
	public virtual bool ReactToSculptingManeuver()
	{
		if (isComplete || isFading)
		{
			return false;
		}

		ResetFadeTimer();

		currentAmountOfSculpts += 1;

		if (currentAmountOfSculpts >= sculptsNeededToComplete)
		{
			currentAmountOfSculpts = sculptsNeededToComplete;
			isComplete = true;
			gameObject.layer = LayerMask.NameToLayer("Default");
			CompleteStatue();
		}

		completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfSculpts);

		animator.Play("Stage " + currentAmountOfSculpts.ToString());

		SpawnSculptHitEffect();

		return true;
	}

	/// <summary>
	/// Spawns the explosion only when the player is a Sculptor with volatileStatuesLearned. The
	/// damage is four times the player's weapon damage, so 10 becomes 40.
	/// </summary>
	protected virtual void SpawnStatueExplosion()
	{
		if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
		{
			Sculptor playerSculpt = StageManager.instance.player as Sculptor;

			if (playerSculpt.volatileStatuesLearned)
			{
				GameObject statueExplosion = Instantiate(statueExplosionPrefab, transform.position, Quaternion.identity);
				statueExplosion.GetComponent<SkillDamageCollider>().SetAttributes(playerSculpt.GetPlayerWeaponDamage(false) * 4, 3f, 0f, explosionHitEffect, true);
			}
		}
	}

	protected virtual void SpawnImpact(int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier, List<StatusEffect> statusEffects, List<float> chancesToApplyStatus, List<StatusEffect> afterDamageStatusEffects, List<float> chancesToApplyStatusAfterDamage)
	{
		SculptImpact impact = Instantiate(impactPrefab, transform).GetComponent<SculptImpact>();
		impact.transform.eulerAngles = eulerAngles;
		// The stage index passed is the count minus one. A hit that brings the count to 3 passes
		// 2.
		impact.DefineParameters(weaponDamage, critChance, impactLevel, impactKnockback, currentAmountOfSculpts - 1, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus, _sculptImpactBonusSizeMultiplier);
		impact.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
	}

	protected virtual void SpawnImpact(int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
	{
		SculptImpact impact = Instantiate(impactPrefab, transform).GetComponent<SculptImpact>();
		impact.transform.eulerAngles = eulerAngles;
		impact.DefineParameters(weaponDamage, critChance, impactLevel, impactKnockback, currentAmountOfSculpts - 1, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus, _sculptImpactBonusSizeMultiplier);
	}

	protected virtual void CompleteStatue()
	{
		(StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesCarved(1, isWoodenStatue);
	}

	protected virtual void VanishFinished()
	{

	}

	/// <summary>
	/// Called at the start of every counted hit.
	/// </summary>
	protected void ResetFadeTimer()
	{
		fadeTimer = 0f;
	}

	/// <summary>
	/// Subclasses call this each frame only while incomplete. Completed statues never fade through
	/// this path.
	/// </summary>
	protected void ProcessFadeTimer()
	{
		if (isOffScreen && !isFading)
		{
			fadeTimer += Time.deltaTime;

			// FadeStatue sets isFading on its first step, and StartCoroutine runs that step
			// immediately, so the coroutine starts only once.
			if (fadeTimer > 15f)
			{
				StartCoroutine(FadeStatue());
			}
		}
	}

	public void SetOffScreenStatus(bool _isOffScreen)
	{
		isOffScreen = _isOffScreen;
	}

	protected void SpawnSculptHitEffect()
	{
		GameObject effect = Instantiate(sculptHitEffect, sculptHitEffectSpawnPoint.position, Quaternion.identity);

		// Atan2 of two random components gives a random angle between -180 and 180 degrees. For
		// example, x = 1 and y = 0 give 90.
		float x = Random.Range(-1f, 1f);
		float y = Random.Range(-1f, 1f);
		effect.transform.eulerAngles = new Vector3(0f, 0f, (Mathf.Atan2(x, y) * 180f / Mathf.PI));
	}

	/// <summary>
	/// Hook with no effect here. TreeStatue overrides it together with DecreaseStatueDamage.
	/// </summary>
	public virtual void IncreaseStatueDamage(float damageMultiplier)
	{

	}

	public virtual void DecreaseStatueDamage(float damageMultiplier)
	{

	}

	/// <summary>
	/// Lowers alpha linearly to 0 over 0.5 seconds. Once isFading is set, all sculpt calls are
	/// ignored.
	/// </summary>
	protected IEnumerator FadeStatue()
	{
		isFading = true;

		float fadeElapsedTime = 0f;
		float fadeDuration = 0.5f;

		while (fadeElapsedTime < fadeDuration)
		{
			fadeElapsedTime += Time.deltaTime;

			statueSprite.color = new Color(statueSprite.color.r, statueSprite.color.g, statueSprite.color.b, 1 - (fadeElapsedTime / fadeDuration));
			completionSprite.color = new Color(statueSprite.color.r, statueSprite.color.g, statueSprite.color.b, 1 - (fadeElapsedTime / fadeDuration));

			yield return null;
		}

		// Called after the alpha reaches zero. Subclasses override it to notify their skill and
		// destroy the object.
		VanishFinished();
	}
}
