/*
 * Drops a SwordIdol at the cast position and hands it the buff settings reached at the current
 * level. Each level from 2 to 5 changes settings in LevelUpSkill, and every cast puts the skill
 * into cooldown.
 */
using UnityEngine;

public class BraveryIdol : CharacterSkill
{
    public GameObject idolPrefab;
    public float skillAreaMultiplier = 1f;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float attackBuffMultiplier = 0.2f;
    public float attackSpeedBuffMultiplier;
    public float statueBuffMultiplier = 0.2f;
    bool shouldBuffStatues;
    bool isMaxLevel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            // Doubles the area, for example from the default 1 to 2.
            skillAreaMultiplier *= 2;
        } else if(currentLevel == 3)
        {
            shouldBuffStatues = true;
        } else if (currentLevel == 4)
        {
            attackSpeedBuffMultiplier = 0.5f;
        } else if (currentLevel == 5)
        {
            // Max level replaces the attack and statue buff values with 2 and 1 and marks the idol
            // as max level.
            attackBuffMultiplier = 2f;
            statueBuffMultiplier = 1f;
            isMaxLevel = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        SwordIdol swordIdol = Instantiate(idolPrefab, position, Quaternion.identity).GetComponent<SwordIdol>();

        Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();
        swordIdol.DefineParameters(skillDuration, skillAreaMultiplier, attackBuffMultiplier, attackSpeedBuffMultiplier, shouldBuffStatues, statueBuffMultiplier, isMaxLevel);

        isInCooldown = true;
    }
}
