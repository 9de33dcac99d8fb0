/*
 * Skill that spawns a ReapingClothAttack slightly above the character and passes it damage,
 * knockback, crit chance and healing settings. Level-ups cut cooldown by 25% at level 2, add a use
 * at 3 and 5, and raise damage by half, rounded up, at 4. Level 5 also drops the kill requirement
 * for healing. Uses count down per cast; when they run out the count is refilled and the skill
 * enters cooldown.
 */
using UnityEngine;

public class ReapingCloth : CharacterSkill
{
    //Public Variables
    public GameObject skillPrefab;
    public float healingChance = 0.05f;
    //Private Variables
    private bool needsKillToHeal = true;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // All three cooldown values shrink by the same 25%, so 4 s becomes 3 s and the buffed
            // and unbuffed values keep their ratio.
            skillCooldown = skillCooldown - (skillCooldown * 0.25f);
            baseSkillCooldown = baseSkillCooldown - (baseSkillCooldown * 0.25f);
            skillCooldownWithoutTempBuffs = skillCooldownWithoutTempBuffs - (skillCooldownWithoutTempBuffs * 0.25f);
        }
        else if(currentLevel == 3)
        {
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 4) 
        {
            // Damage grows by half, rounded up: 15 + CeilToInt(7.5) = 23.
            skillDamage = skillDamage + Mathf.CeilToInt(skillDamage * 0.5f);
            baseSkillDamage = baseSkillDamage + Mathf.CeilToInt(baseSkillDamage * 0.5f);
            skillDamageWithoutTempBuffs = skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else if(currentLevel == 5)
        {
            IncreaseNumberOfUses(1);
            needsKillToHeal = false;
        }
    }

    /// <summary>
    /// When the next level is 4, the preview applies that level's bonus to the unbuffed damage;
    /// other levels use the base preview.
    /// </summary>
    public override int GetSkillDamageForNextLevel()
    {
        if (currentLevel == 3)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else
        {
            return base.GetSkillDamageForNextLevel();
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The spawn point is 0.16 units above the character's position.
        GameObject actualSkill = Instantiate(skillPrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z), Quaternion.identity);
        ReapingClothAttack attackScript = actualSkill.GetComponent<ReapingClothAttack>();

        //Check if critical is predetermined
        float critChanceToChoose = _critChance;
        // A Seamstress with Custom Fitting active spends it to force a critical on this cast.
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress seamstress = (Seamstress)StageManager.instance.player;
            if (seamstress.IsCustomFittingActive())
            {
                seamstress.SpendCustomFitting();

                critChanceToChoose = 1;
            }
        }

        attackScript.DefineParameters(skillDamage, skillKnockback, critChanceToChoose, healingChance, needsKillToHeal);
        currentNumberOfUses--;
        UpdateNumberOfUses(false);
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
