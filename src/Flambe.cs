/*
 * Casts the flambe skill. Each cast places a FlambeFryingPan range units along the aim direction
 * and hands it suction settings, damage and an optional burn from the Chef's Overcooked talent,
 * then starts the cooldown. LevelUpSkill adjusts suction, damage and cooldown by level, and the
 * preview getters report what the next level-up gives.
 */
using UnityEngine;

public class Flambe : CharacterSkill
{
    public GameObject skillPrefab;

    public float range = 2f;

    public float suctionDuration;
    public float suctionPower;
    public float burnChance;

    private int burnStrength;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            // Level 2 replaces suctionPower with a fixed -6 rather than scaling it.
            suctionPower = -6f;
        }
        else if(currentLevel == 3)
        {
            // A 30 percent bonus, rounded up: 10 becomes 13, and 11 becomes 15.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.3f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.3f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
        else if(currentLevel == 4)
        {
            skillCooldown -= skillCooldown * 0.2f;
            baseSkillCooldown -= baseSkillCooldown * 0.2f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        // At level 2 the next level-up is the 30 percent damage increase.
        if (currentLevel == 2)
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);

        return base.GetSkillDamageForNextLevel();
    }

    public override float GetSkillCooldownForNextLevel()
    {
        // At level 3 the next level-up cuts cooldown by 20 percent.
        if (currentLevel == 3)
            return skillCooldownWithoutTempBuffs - skillCooldownWithoutTempBuffs * 0.2f;

        return base.GetSkillCooldownForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        Vector3 newDestination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        GameObject skill = Instantiate(skillPrefab, newDestination, Quaternion.identity);        
        FlambeFryingPan skillScript = skill.GetComponent<FlambeFryingPan>();

        Chef chef = StageManager.instance.player.GetComponent<Chef>();
        bool shouldCauseBurn = false;

        if(chef != null)
            if(chef.IsOvercookedLearned())
            {
                shouldCauseBurn = true;

                // Overcooked levels 1 to 3 map to 20, 40 and 60; any other level keeps the
                // previous burnStrength.
                switch(chef.GetOvercookedLevel())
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

        // Level 5 has no LevelUpSkill branch; its effect is this true flag passed to the pan.
        if(currentLevel >= 5)
            skillScript.DefineParameters(suctionDuration, suctionPower, skillDamage, skillKnockback, _critChance, true, shouldCauseBurn, burnChance, burnStrength);
        else
            skillScript.DefineParameters(suctionDuration, suctionPower, skillDamage, skillKnockback, _critChance, false, shouldCauseBurn, burnChance, burnStrength);

        isInCooldown = true;
    }
}
