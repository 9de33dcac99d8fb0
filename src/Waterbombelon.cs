/*
 * Character skill that plants a seed from seedPrefab at the cast position, set to complete after
 * three waterings. It enters cooldown unless the Farmer's Planting Prowess roll makes this
 * planting free.
 */
using UnityEngine;

public class Waterbombelon : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;

    public override int GetSkillDamageForNextLevel()
    {
        // Adds the saved weapon damage buff, rounded up: a base of 20 with a 0.15 buff gives 20 +
        // ceil(3) = 23.
        skillDamageWithoutTempBuffs = weaponBaseDamage + Mathf.CeilToInt(weaponBaseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage));
        return skillDamageWithoutTempBuffs;
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject seedInstance = Instantiate(seedPrefab, position, Quaternion.identity);
        Seed seed = seedInstance.GetComponent<Seed>();
        seed.DefineParameters(3, currentLevel);

        Farmer playerFarmer = StageManager.instance.player as Farmer;
        if (playerFarmer.IsPlantingProwessLearned())
        {
            int plantingProwessLevel = playerFarmer.GetPlantingProwessLevel();

            float randomChance = Random.Range(0f, 1f);
            float chanceToPlantFreeSeed = 0f;
            if (plantingProwessLevel == 1)
            {
                chanceToPlantFreeSeed = 0.1f;
            }
            else if (plantingProwessLevel == 2)
            {
                chanceToPlantFreeSeed = 0.20f;
            }
            else if (plantingProwessLevel == 3)
            {
                chanceToPlantFreeSeed = 0.30f;
            }

            // Cooldown starts only when the roll exceeds the chance, so at level 2 a roll of 0.15
            // skips it. Levels outside 1 to 3 keep a chance of 0, so cooldown always starts for
            // them.
            if (randomChance > chanceToPlantFreeSeed)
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
