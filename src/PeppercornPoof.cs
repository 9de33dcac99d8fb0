/*
 * Multi-use active that spawns a PeppercornGust just above the caster, turned toward the given
 * direction. Each cast spends one use, and the skill enters cooldown with a refilled counter only
 * once all uses are spent.
 */
using UnityEngine;

public class PeppercornPoof : CharacterSkill
{
    public GameObject skillPrefab;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            IncreaseNumberOfUses(2);
        }
        else if (currentLevel == 3)
        {
            // Raises the current, base and unbuffed damage values by half, rounded up, so later
            // recalculations keep the gain; knockback gains 40%.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.5f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
            skillKnockback += skillKnockback * 0.4f;
            baseSkillKnockback += baseSkillKnockback * 0.4f;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        if (currentLevel == 2)
        {
            // Preview of the level 3 boost; for example, an unbuffed 20 shows as 30.
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }

        return base.GetSkillDamageForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The spawn point sits 0.16 units above the character and ignores the passed position.
        Vector3 addVector = new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f,
            characterTransform.position.z);
        GameObject skill = Instantiate(skillPrefab, addVector, Quaternion.identity);

        PeppercornGust peppercornGustAux = skill.GetComponent<PeppercornGust>();

        if (currentLevel >= 4)
        {
            // From level 4, the last use of a cycle deals 50% more, rounded up; for example, 10
            // becomes 15.
            if (currentNumberOfUses == 1)
            {
                peppercornGustAux.DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * 0.5f), skillKnockback, _critChance);
            }
            else
            {
                peppercornGustAux.DefineParameters(skillDamage, skillKnockback, _critChance);
            }
        }
        else
        {
            peppercornGustAux.DefineParameters(skillDamage, skillKnockback, _critChance);
        }

        // Converts the direction to a Z rotation in degrees; for example, (0,1) gives 90.
        peppercornGustAux.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);

        if (currentLevel >= 5)
        {
            if (currentNumberOfUses == 1)
            {
                // From level 5, the last use is spent only about 70% of the time; otherwise it
                // stays available for another cast.
                if (Random.Range(0f, 1f) > 0.3f)
                {
                    currentNumberOfUses--;
                }
            }
            else
            {
                currentNumberOfUses--;
            }
        }
        else
        {
            currentNumberOfUses--;
        }
        
        UpdateNumberOfUses();

        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
