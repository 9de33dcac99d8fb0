using UnityEngine;

/// <summary>
/// Active skill that places a blacksmith facility with this skill's duration, buff, damage
/// multiplier and area multiplier, then starts the cooldown. Leveling changes those values.
/// </summary>
public class HardeningWell : CharacterSkill
{
    public GameObject facilityPrefab;
    public float buffStrength;
    public float skillDuration;

    private float damageMultiplier = 0.5f;
    private float skillAreaMultiplier = 1.0f;
    private bool isBuffActive;
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    /// <summary>
    /// Levels 2 to 4 each change one value: damage to 0.75, the buff turned on, and area to 1.5.
    /// Any other level takes the last branch, which doubles duration, sets damage to 1 and buff
    /// strength to 0.2.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            damageMultiplier = 0.75f;
        }
        else if (currentLevel == 3)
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
            damageMultiplier = 1f;
            buffStrength = 0.2f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject spawnedFacility = Instantiate(facilityPrefab, position, Quaternion.identity);        
        // The facility reads these five values once at spawn, so later level-ups don't affect
        // facilities already placed.
        spawnedFacility.GetComponent<BlacksmithFacility>().DefineParameters(skillDuration, isBuffActive, buffStrength, damageMultiplier, skillAreaMultiplier);

        isInCooldown = true;
    }


}
