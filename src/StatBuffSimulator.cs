/*
 * Keeps running totals of stat buffs for the current run and forwards each new increase to the
 * player. Initialize seeds every total from SaveStateManager's stored buff values. UpdateStatValue
 * then adds to the matching total and applies the same amount to StageManager's player, so
 * Initialize should run first for the totals to include stored buffs.
 */
using UnityEngine;

public class StatBuffSimulator : MonoBehaviour
{
	/// <summary>
	/// Fields shown in the inspector as grouped totals; only max health is an integer.
	/// </summary>
	[Header("Health Stats")]
	public int maxHealthIncrease;

	[Header("Attack Stats")]
	public float weaponDamageIncrease;
	public float critChanceIncrease;
	public float attackSpeedIncrease;

	[Header("Skill Stats")]
	public float skillDamageIncrease;
	public float cooldownReductionIncrease;

	[Header("Movement Stats")]
	public float movementSpeedIncrease;
	public float dashCooldownIncrease;

	[Header("Item Collection Stats")]
	public float magnetRadiusIncrease;
	public float experienceBonusIncrease;
	public float goldBonusIncrease;
	public float materialDropRateIncrease;

	[Header("Defense Stats")]
	public float blockChanceIncrease;

	[Header("Quest Stats")]
	public float reviveCount;

	[Header("Debuff Stats")]
	public float debuffResistance;

	/// <summary>
	/// Overwrites the totals rather than adding to them, so calling it again discards increases
	/// made through UpdateStatValue. Max health is rounded with Mathf.RoundToInt, which rounds
	/// halves to even: 12.5 becomes 12.
	/// </summary>
	public void Initialize()
	{
		maxHealthIncrease = Mathf.RoundToInt(SaveStateManager.instance.LoadBuffInfo(StatName.MaxHealth));
		weaponDamageIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage);
		critChanceIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.CriticalChance);
		attackSpeedIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.AttackSpeed);
		skillDamageIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage);
		cooldownReductionIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.SkillCooldown);
		movementSpeedIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.MovementSpeed);
		dashCooldownIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.DashCooldown);
		magnetRadiusIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.MagnetRadius);
		experienceBonusIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.ExperienceGain);
		goldBonusIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.GoldGain);
		materialDropRateIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.MaterialDropChance);
		blockChanceIncrease = SaveStateManager.instance.LoadBuffInfo(StatName.BlockChance);
		reviveCount = SaveStateManager.instance.LoadBuffInfo(StatName.ReviveCount);
		debuffResistance = SaveStateManager.instance.LoadBuffInfo(StatName.DebuffResistance);
	}

	/// <summary>
	/// Adds value to the matching total; a stat with no case here is still passed to the player.
	/// Max health adds a rounded amount while the player gets the raw value: with 2.6 the total
	/// rises by 3 and the player receives 2.6.
	/// </summary>
	public void UpdateStatValue(StatName statName, float value)
	{
		// Read before the switch, so a missing player stops nothing until the call at the end.
		Character player = StageManager.instance.player;
		switch (statName)
		{
			case StatName.MaxHealth:
				maxHealthIncrease += Mathf.RoundToInt(value);
				break;
			case StatName.WeaponDamage:
				weaponDamageIncrease += value;
				break;
			case StatName.CriticalChance:
				critChanceIncrease += value;
				break;
			case StatName.AttackSpeed:
				attackSpeedIncrease += value;
				break;
			case StatName.SkillDamage:
				skillDamageIncrease += value;
				break;
			case StatName.SkillCooldown:
				cooldownReductionIncrease += value;
				break;
			case StatName.MovementSpeed:
				movementSpeedIncrease += value;
				break;
			case StatName.DashCooldown:
				dashCooldownIncrease += value;
				break;
			case StatName.MagnetRadius:
				magnetRadiusIncrease += value;
				break;
			case StatName.ExperienceGain:
				experienceBonusIncrease += value;
				break;
			case StatName.GoldGain:
				goldBonusIncrease += value;
				break;
			case StatName.MaterialDropChance:
				materialDropRateIncrease += value;
				break;
			case StatName.BlockChance:
				blockChanceIncrease += value;
				break;
			case StatName.ReviveCount:
				reviveCount += value;
				break;
			case StatName.DebuffResistance:
				debuffResistance += value;
				break;
		}
		player.IncreaseStatus(statName, value, false);
	}
}
