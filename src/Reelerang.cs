/*
 * Boomerang skill that throws a ReelerangProjectile from the given position, rotated toward the
 * aim direction. Level-ups cut cooldown by 20% at level 2, double the projectile size at 3 and
 * raise damage by 35%, rounded up, at 4. Level 5 turns on the return mark, so marked enemies take
 * double damage on the way back. Every cast sends the skill straight into cooldown, with no use
 * counter.
 */
using UnityEngine;

public class Reelerang : CharacterSkill
{
    //Public Variables
    public GameObject skillPrefab;

    //Private Variables
    private bool isReturnMarkActive;
    private float sizeMultiplier = 1f;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // A 5 s cooldown becomes 4 s, and the same cut applies to all three cooldown values.
            skillCooldown = skillCooldown - (skillCooldown * 0.2f);
            baseSkillCooldown = baseSkillCooldown - (baseSkillCooldown * 0.2f);
            skillCooldownWithoutTempBuffs = skillCooldownWithoutTempBuffs - (skillCooldownWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 3)
        {
            sizeMultiplier = 2f;
        }
        else if(currentLevel == 4)
        {
            // Damage grows by 35%, rounded up: 10 gains CeilToInt(3.5) = 4 and becomes 14.
            skillDamage = skillDamage + Mathf.CeilToInt(skillDamage * 0.35f);
            baseSkillDamage = baseSkillDamage + Mathf.CeilToInt(baseSkillDamage * 0.35f);
            skillDamageWithoutTempBuffs = skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.35f);
        }
        else if(currentLevel == 5)
        {
            isReturnMarkActive = true;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        // When the next level is 4, the preview applies the 35% bonus to the unbuffed damage.
        if (currentLevel == 3)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.35f);
        }
        else
        {
            return base.GetSkillDamageForNextLevel();
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject actualSkill = Instantiate(skillPrefab, position, Quaternion.identity);
        ReelerangProjectile attackScript = actualSkill.GetComponent<ReelerangProjectile>();

        //Check if critical is predetermined
        float critChanceToChoose = _critChance;
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress seamstress = (Seamstress)StageManager.instance.player;
            if (seamstress.IsCustomFittingActive())
            {
                seamstress.SpendCustomFitting();

                critChanceToChoose = 1;
            }
        }

        attackScript.DefineParameters(skillDamage, skillKnockback, critChanceToChoose, characterTransform, isReturnMarkActive, sizeMultiplier);
        // Rotation is set after DefineParameters. The projectile moves along its right vector, so
        // this angle is its outbound heading.
        actualSkill.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        isInCooldown = true;
    }
}
