/*
 * Casts the freezing skill. Each cast spawns a FreezingFridge at the character, aimed range units
 * along the direction. It passes the fridge the burst timing, count and range plus an optional
 * freeze from the Chef's Liquid Nitrogen talent, then starts the cooldown. LevelUpSkill widens
 * bursts at level 2, adds a burst at 3, halves the gap at 4 and powers up the last burst at 5.
 */
using UnityEngine;

public class FreezingTime : CharacterSkill
{
    public GameObject skillPrefab;

    public float burstRangeMultiplier = 1f;
    public float range = 2f;
    public float timeBetweenBursts;
    public float thrownDuration;
    public float burstDuration;
    public float freezeChance;

    /// <summary>
    /// Three bursts by default, four from level 3.
    /// </summary>
    private int amountOfBursts = 3;

    private bool isLastBurstPoweredUp;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            burstRangeMultiplier = 1.3f;
        }
        else if(currentLevel == 3)
        {
            amountOfBursts += 1;
        }
        else if(currentLevel == 4)
        {
            // For example, 1 s between bursts becomes 0.5 s.
            timeBetweenBursts -= timeBetweenBursts * 0.5f;
        }
        else if(currentLevel == 5)
        {
            isLastBurstPoweredUp = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        GameObject skill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        FreezingFridge skillScript = skill.GetComponent<FreezingFridge>();

        Vector3 newDestination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        Chef chef = StageManager.instance.player.GetComponent<Chef>();
        bool shouldFreeze = false;

        if (chef != null)
            if (chef.IsLiquidNitrogenLearned())
            {
                shouldFreeze = true;

                // Level 1 sets 0.35 and level 2 sets 0.5. Any other level keeps the current
                // freezeChance, which starts as the inspector value.
                switch (chef.GetLiquidNitrogenLevel())
                {
                    case 1:
                        freezeChance = 0.35f;
                        break;

                    case 2:
                        freezeChance = 0.5f;
                        break;
                }
            }

        skillScript.DefineParameters(newDestination, timeBetweenBursts, thrownDuration, skillDamage, skillKnockback, _critChance, amountOfBursts, burstDuration,
            burstRangeMultiplier, isLastBurstPoweredUp, shouldFreeze, freezeChance);

        isInCooldown = true;
    }
}
