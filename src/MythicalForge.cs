using UnityEngine;

/// <summary>
/// Active skill that places a mythical forge mold, which turns a weapon into a legendary one.
/// Levels raise the durability spend interval, damage bonus, cooldown cut and legendary level, and
/// the mold receives them at spawn.
/// </summary>
public class MythicalForge : CharacterSkill
{
    public GameObject moldPrefab;
    private int legendaryWeaponLevel = 1;
    private float durabilitySpendInterval = 0.1f;
    public float skillDuration;
    private float damageBonus;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 raises the interval from 0.1 to 0.25, and level 3 adds a 30% damage bonus. Level
        // 4 halves all three cooldown fields, so 40 becomes 20. Any other level sets a 50% bonus
        // and legendary level 2.
        if(currentLevel == 2)
        {
            durabilitySpendInterval = 0.25f;           
        }
        else if(currentLevel == 3)
        {
            damageBonus = 0.3f;
        }
        else if(currentLevel == 4)
        {
            skillCooldown -= skillCooldown * 0.5f;
            baseSkillCooldown -= baseSkillCooldown * 0.5f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.5f;
        }
        else
        {
            damageBonus = 0.5f;
            legendaryWeaponLevel = 2;            
        }
    }

    public override float GetSkillCooldownForNextLevel()
    {
        // At level 3 the preview shows the halved cooldown that level 4 applies.
        if(currentLevel == 3)
        {
            return skillCooldownWithoutTempBuffs - skillCooldownWithoutTempBuffs * 0.5f;
        }

        return base.GetSkillCooldownForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject spawnedObject = Instantiate(moldPrefab, position, Quaternion.identity);
        // The mold receives the skill's damage along with the legendary settings it applies when
        // the weapon is finished.
        spawnedObject.GetComponent<MythicalForgeMold>().DefineParameters(skillDuration, skillDamage, _critChance, durabilitySpendInterval, legendaryWeaponLevel, damageBonus);

        isInCooldown = true;
    }


}
