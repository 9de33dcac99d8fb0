/*
 * Places a blacksmith facility at the target position with the skill's duration, buff state and
 * strength, damage multiplier and area multiplier, then starts the cooldown. Level-ups change
 * those values, so only facilities placed afterwards use them.
 */
using UnityEngine;

public class WeldingBellows : CharacterSkill
{
    public GameObject facilityPrefab;
    public float buffStrength;
    public float skillDuration;

    private float damageMultiplier = 0.75f;
    private float skillAreaMultiplier = 1f;
    /// <summary>
    /// False until level 3, and passed to each new facility.
    /// </summary>
    private bool isBuffActive;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            damageMultiplier = 1f;
        }
        else if (currentLevel == 3)
        {
            isBuffActive = true;
        }
        else if (currentLevel == 4)
        {
            skillAreaMultiplier = 1.5f;
        }
        else
        {
            // Every level other than 2, 3 or 4 lands here, doubling skillDuration each time, e.g.
            // 6 becomes 12, and replacing any configured buffStrength with 0.4.
            skillDuration *= 2;
            damageMultiplier = 1.5f;
            buffStrength = 0.4f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Each use creates a new facility; none is tracked or removed here.
        GameObject newBlacksmithFacility = Instantiate(facilityPrefab, position, Quaternion.identity);
        BlacksmithFacility blackSmithFacilityComponent = newBlacksmithFacility.GetComponent<BlacksmithFacility>();
        blackSmithFacilityComponent.DefineParameters(skillDuration, isBuffActive, buffStrength, damageMultiplier, skillAreaMultiplier);

        isInCooldown = true;
    }
}
