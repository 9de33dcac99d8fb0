/*
 * Skill that summons self-portrait statues and limits how many can exist at once through a use
 * counter. Each cast instantiates a SelfPortraitStatue, passes it the current damage, level-based
 * attack count, target count, delay and range, and consumes one use. When uses reach zero the
 * skill enters cooldown. The normal cooldown processing is disabled, so a use comes back only when
 * a statue calls DecreaseAmountOfSummonedStatues as it vanishes.
 */
using UnityEngine;

public class SelfPortrait : CharacterSkill
{
	public GameObject statuePrefab;
	public int amountOfStatuesSummoned;
	public int sculptsNeededToComplete = 3;
	public int amountOfAttacks = 3;
	public float skillRange;
	public float delayBetweenAttacks = 1f;
	public int amountOfStatues = 2;
	/// <summary>
	/// Uses are taken from numberOfUses on the first cast, not at initialization.
	/// </summary>
	bool isFirstUse = true;
	private bool isMaxLevel;
	private float damageBonusMultiplier;

	public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
	{
		base.InitializeSkill(statusEffectManager);

		Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();
		skillDamageWithoutTempBuffs = player.GetPlayerWeaponDamage(true);
	}

	public override void LevelUpSkill()
	{
		base.LevelUpSkill();

		// Level 2 halves the delay (1 becomes 0.5). Level 3 sets attacks to exactly 5, replacing
		// any earlier IncreaseAmountOfAttacks increments. Level 4 allows three targets. Level 5
		// makes statues hit every statue in range.
		if (currentLevel == 2)
		{
			delayBetweenAttacks *= 0.5f;
		}
		else if (currentLevel == 3)
		{
			amountOfAttacks = 5;
		}
		else if (currentLevel == 4)
		{
			amountOfStatues = 3;
		}
		else if (currentLevel == 5)
		{
			isMaxLevel = true;
		}
	}

	public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
	{
		if (isFirstUse)
		{
			currentNumberOfUses = numberOfUses;
			isFirstUse = false;
		}

		SelfPortraitStatue statue = Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<SelfPortraitStatue>();
		Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();

		// Damage is weapon damage plus the ceiling of weapon damage times the bonus. For example,
		// 10 with a 0.25 bonus gives 10 + ceil(2.5) = 13.
		statue.DefineParameters(this, (player.GetPlayerWeaponDamage(false) + Mathf.CeilToInt(player.GetPlayerWeaponDamage(false) * damageBonusMultiplier)), _critChance, player.GetChiselImpactLevel(), player.GetChiselImpactKnockback(), sculptsNeededToComplete, amountOfAttacks, amountOfStatues, isMaxLevel, delayBetweenAttacks, skillRange, skillID);

		currentNumberOfUses--;
		amountOfStatuesSummoned++;

		UpdateNumberOfUses(false);

		// Clamps the count at zero and empties the indicator. Cooldown then lasts until a statue
		// returns a use.
		if (currentNumberOfUses <= 0)
		{

			currentNumberOfUses = 0;
			GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0f, skillSlotIndex);
			isInCooldown = true;
		}
	}

	/// <summary>
	/// Left empty so the cooldown never expires by time.
	/// </summary>
	public override void ProcessSkillCooldown()
	{

	}

	/// <summary>
	/// Called from SelfPortraitStatue.VanishFinished. It returns one use and clears the cooldown
	/// unconditionally.
	/// </summary>
	public void DecreaseAmountOfSummonedStatues()
	{
		amountOfStatuesSummoned--;

		currentNumberOfUses++;

		isInCooldown = false;
		GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1f, skillSlotIndex);
		UpdateNumberOfUses(false);
	}

	public void IncreaseAmountOfAttacks()
	{
		amountOfAttacks++;
	}

	public void IncreaseSkillRange()
	{
		skillRange++;
	}

	public override void IncreaseSkillDamage(float amount, bool isTempBuff = false)
	{
		// Replaces the multiplier rather than adding to it, so the latest call sets the bonus used
		// by later casts.
		damageBonusMultiplier = amount;

		if (!isTempBuff)
		{
			Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();
			skillDamageWithoutTempBuffs = player.GetPlayerWeaponDamage(true) + Mathf.CeilToInt(player.GetPlayerWeaponDamage(false) * damageBonusMultiplier);
		}
	}
}
