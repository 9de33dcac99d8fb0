using UnityEngine;

/// <summary>
/// Active skill that places a smelting furnace facility with this skill's duration, buff, damage
/// multiplier and area multiplier, then starts the cooldown.
/// </summary>
public class SmeltingFurnace : CharacterSkill
{
    public GameObject facilityPrefab;   //prefab used during Smelting Furnace skill
    public float buffStrength;
    public float skillDuration;

    private float damageMultiplier = 1;
    private float skillAreaMultiplier = 1.0f;
    private bool isBuffActive;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    /// <summary>
    /// Levels 2 to 4 each change one value: damage 1.2, buff on, area 1.5. Any other level doubles
    /// duration, sets damage to 2 and buff strength to 0.5.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if(currentLevel == 2)
        {
            damageMultiplier = 1.2f;
        }
        else if(currentLevel == 3)
        {
            isBuffActive = true;
        }
        else if(currentLevel == 4)
        {
            skillAreaMultiplier = 1.5f;
        }
        else
        {
            skillDuration *= 2;
            damageMultiplier = 2;
            buffStrength = 0.5f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject facility = Instantiate(facilityPrefab, position, Quaternion.identity);
        // Values are copied to the facility at spawn, so a facility already placed keeps its stats
        // after a level-up.
        facility.GetComponent<BlacksmithFacility>().DefineParameters(skillDuration, isBuffActive, buffStrength, damageMultiplier, skillAreaMultiplier);

        isInCooldown = true;
    }


}
