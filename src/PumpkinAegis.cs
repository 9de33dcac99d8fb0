/*
 * Spawns a pumpkin aegis seed at the given position, hands it this skill and its stats, then
 * decides whether the skill enters cooldown. With Planting Prowess learned, a level-based chance
 * lets a cast skip the cooldown; without it every cast sets the cooldown.
 */
using UnityEngine;

public class PumpkinAegis : CharacterSkill
{
    public GameObject seedPrefab;

    public float burstSizeMultiplier = 1f;
    public float timeBetweenBursts = 5f;
    public float skillDuration;
    public float blockChance;

    bool shouldCauseBursts, shouldApplyStun, shouldSpawnHugeExplosion;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // instantiate the seed
        PumpkinAegisSeed pumpkinAegisSeed = Instantiate(seedPrefab, position, Quaternion.identity).GetComponent<PumpkinAegisSeed>();

        // defines the current skill information, such as the skill id and the current level, as well as the skill parameters, such as damage and knockback
        pumpkinAegisSeed.SetSkillReference(this);
        pumpkinAegisSeed.DefineParameters(3, currentLevel);
        pumpkinAegisSeed.DefinePumpkinAegisParameters(skillDamage, skillKnockback, skillDuration, _critChance, blockChance);

        if ((StageManager.instance.player as Farmer).IsPlantingProwessLearned())
        {
            int plantingProwessLevel = (StageManager.instance.player as Farmer).GetPlantingProwessLevel();

            // obtain a random number between 0 and 1
            float randomNumber = Random.Range(0, 1f);
            // Any level outside 1 to 3 keeps the chance at 0, so the cooldown is then set on every
            // cast.
            float chance = 0f;
            if (plantingProwessLevel == 1)
            {
                chance = 0.10f;
            }
            else if (plantingProwessLevel == 2)
            {
                chance = 0.20f;
            }
            else if (plantingProwessLevel == 3)
            {
                chance = 0.30f;
            }

            // The cooldown starts when the roll exceeds the chance; e.g. at level 2 a roll of 0.15
            // leaves the skill ready, while 0.35 sets the cooldown.
            if (randomNumber > chance)
            {
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }    
}
