/*
 * Active that spawns a number of SaltAttack objects at the character on each cast, then starts the
 * cooldown. All of them share the same damage, size, duration, tick interval and range. Level-ups
 * and IncreaseAmountOfSaltRains, which BlackAndWhite calls, raise the count.
 */
using UnityEngine;

public class SaltRain : CharacterSkill
{
    public GameObject skillPrefab;
    private int amountOfSaltAttacksToSpawn = 1;
    public float skillSizeMultiplier;
    public float skillDuration;
    public float damageIntervals;
    public float skillRange;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Sets the multiplier outright, so level 4's 2.2 replaces it instead of stacking.
            skillSizeMultiplier = 1.8f;
        }
        else if (currentLevel == 3)
        {
            amountOfSaltAttacksToSpawn++;
        }
        else if (currentLevel == 4)
        {
            skillSizeMultiplier = 2.2f;
        }
        else
        {
            // Any level outside 2 to 4 reaches this branch and adds three attacks.
            amountOfSaltAttacksToSpawn += 3;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        for (int i = 0; i < amountOfSaltAttacksToSpawn; i++)
        {
            GameObject skill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
            SaltAttack saltAttackAux = skill.GetComponent<SaltAttack>();

            saltAttackAux.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, skillSizeMultiplier, damageIntervals, skillRange);
        }
        
        isInCooldown = true;
    }

    public void IncreaseAmountOfSaltRains(int amount)
    {
        amountOfSaltAttacksToSpawn += amount;
    }
}
