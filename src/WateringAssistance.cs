/*
 * Character skill that places a sprinkler at the cast position, passing its damage, duration, size
 * multiplier and damage interval, and then enters cooldown.
 */
using UnityEngine;

public class WateringAssistance : CharacterSkill
{
    public GameObject skillPrefab;
    public float skillDuration;
    public float skillSizeMultiplier = 2f;
    public float damageIntervals;
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Each call makes one change, chosen by the new level: level 2 widens the size to 2.4,
        // level 3 adds 2 seconds, level 4 halves the interval, and any other level sets the size
        // to 3 and adds 2 more seconds.
        if (currentLevel == 2)
        {
            skillSizeMultiplier = 2.4f;
        }
        else if (currentLevel == 3)
        {
            skillDuration = skillDuration + 2f;
        }
        else if (currentLevel == 4)
        {
            damageIntervals = damageIntervals * 0.5f;
        }
        else
        {
            skillSizeMultiplier = 3f;
            skillDuration = skillDuration + 2f;
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject skillInstance = Instantiate(skillPrefab, position, Quaternion.identity);
        WateringAssistanceSprinkler wateringAssistanceSprinkler = skillInstance.GetComponent<WateringAssistanceSprinkler>();
        wateringAssistanceSprinkler.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, skillSizeMultiplier, damageIntervals);
        isInCooldown = true;
    }
}
