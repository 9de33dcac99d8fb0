/*
 * Active skill with two phases: the first use spawns scissors that follow the character, and each
 * later use asks those scissors to cut. The cooldown starts only once the scissors report no cuts
 * left, so one cast spans several presses. Custom Fitting is checked only when the scissors spawn,
 * so one charge makes every cut of that cast a crit.
 */
using UnityEngine;

public class CuttingExcellence : CharacterSkill
{
	public GameObject skillPrefab;

	private CuttingExcellenceAttack currentScissors;

	private bool isSkillActive;

	public int cutAmount;

	private bool shouldCauseBleeding;

	public override void LevelUpSkill()
	{
		base.LevelUpSkill();
		if (currentLevel == 2)
		{
			skillCooldown -= skillCooldown * 0.2f;
			baseSkillCooldown -= baseSkillCooldown * 0.2f;
			skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
		}
		else if (currentLevel == 3)
		{
			// The cut count starts from the inspector value and gains 1 at level 3 and 2 more at
			// level 5.
			cutAmount++;
		}
		else if (currentLevel == 4)
		{
			shouldCauseBleeding = true;
			skillDamage += Mathf.CeilToInt((float)skillDamage * 0.35f);
			baseSkillDamage += Mathf.CeilToInt((float)baseSkillDamage * 0.35f);
			skillDamageWithoutTempBuffs += Mathf.CeilToInt((float)skillDamageWithoutTempBuffs * 0.35f);
		}
		else if (currentLevel == 5)
		{
			cutAmount += 2;
		}
	}

	public override int GetSkillDamageForNextLevel()
	{
		if (currentLevel == 3)
		{
			// At level 3 the preview shows the level-4 bonus of 35%, rounded up, so 20 becomes 27.
			return skillDamageWithoutTempBuffs + Mathf.CeilToInt((float)skillDamageWithoutTempBuffs * 0.35f);
		}
		return base.GetSkillDamageForNextLevel();
	}

	public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
	{
		float critChance = _critChance;
		if (isSkillActive)
		{
			currentScissors.PerformCut();
			// PerformCut ignores presses while the scissors are not ready, so the count drops only
			// on real cuts.
			if (currentScissors.GetAmountOfCuts() <= 0)
			{
				isSkillActive = false;
				isInCooldown = true;
			}
			return;
		}
		if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
		{
			Seamstress seamstress = StageManager.instance.player as Seamstress;
			if (seamstress.IsCustomFittingActive())
			{
				seamstress.SpendCustomFitting();
				critChance = 1f;
			}
		}
		currentScissors = Object.Instantiate(skillPrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z), Quaternion.identity).GetComponent<CuttingExcellenceAttack>();
		currentScissors.DefineParameters(skillDamage, skillKnockback, critChance, characterTransform, shouldCauseBleeding, cutAmount);
		isSkillActive = true;
	}
}
