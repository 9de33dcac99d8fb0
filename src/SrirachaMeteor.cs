/*
 * Multi-use active that launches a SrirachaBall from the given position in the given direction.
 * Each cast spends one use, and once uses run out the counter refills and the cooldown starts.
 * Levels add damage, then uses, then small balls. If the player is a Chef with Overcooked learned,
 * each ball also gets burn settings.
 */
using UnityEngine;

public class SrirachaMeteor : CharacterSkill
{
    public GameObject skillPrefab;
    public float burnChance;
    /// <summary>
    /// On the first cast, the use counter is filled from numberOfUses, whatever it held before.
    /// </summary>
    private bool isFirstUse = true;
    private bool shouldSpawnSmallBalls;
    private int burnStrength;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Level 2 adds half the damage, rounded up, to the current, base and unbuffed values;
            // for example, 15 becomes 23.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.5f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else if (currentLevel == 3)
        {
            // Levels 3 and 4 each add one use.
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 4)
        {
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 5)
        {
            shouldSpawnSmallBalls = true;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        if (currentLevel == 1)
        {
            // Preview of the level 2 boost, shown while at level 1.
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }

        return base.GetSkillDamageForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }

        Chef chefAux = StageManager.instance.player.GetComponent<Chef>();
        bool isOvercookedLearned = false;

        if (chefAux != null)
        {
            if (chefAux.IsOvercookedLearned())
            {
                isOvercookedLearned = true;

                // Burn strength is 20, 40 or 60 for Overcooked levels 1 to 3; other levels keep
                // the last value, since the field persists between casts.
                switch (chefAux.GetOvercookedLevel())
                {
                    case 1:
                        burnStrength = 20;
                        break;
                    case 2:
                        burnStrength = 40;
                        break;
                    case 3:
                        burnStrength = 60;
                        break;
                }
            }
        }
        
        GameObject skill = Instantiate(skillPrefab, position, Quaternion.identity);
        skill.GetComponent<SrirachaBall>().DefineParameters(direction, skillDamage, skillKnockback, _critChance, shouldSpawnSmallBalls, isOvercookedLearned,
                burnChance, burnStrength);

        currentNumberOfUses--;
        UpdateNumberOfUses();

        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }  
    }
}
