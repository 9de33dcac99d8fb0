/*
 * Skill that plants a seed needing three waterings and, with planting prowess, may skip its
 * cooldown.
 */
using UnityEngine;

public class SoothingSage : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;

    public override int GetSkillDamageForNextLevel()
    {
        // Base damage plus the saved weapon-damage fraction rounded up: base 20 with 0.15 gives 20
        // + 3 = 23.
        skillDamageWithoutTempBuffs = weaponBaseDamage + Mathf.CeilToInt(weaponBaseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage));
        return skillDamageWithoutTempBuffs;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject plantingObj = Instantiate(seedPrefab, position, Quaternion.identity);
        // The first argument is the number of waterings the seed needs to complete.
        plantingObj.GetComponent<Seed>().DefineParameters(3, currentLevel);

        Farmer player = StageManager.instance.player as Farmer;
        if (player.IsPlantingProwessLearned())
        {
            int currentPlantingProwessLevel = player.GetPlantingProwessLevel();
            float percentage = Random.Range(0.0f, 1.0f);

            float cooldownChance = 0f;

            if (currentPlantingProwessLevel == 1)
            {
                cooldownChance = 0.1f;
            }
            else if (currentPlantingProwessLevel == 2)
            {
                cooldownChance = 0.2f;
            }
            else if (currentPlantingProwessLevel == 3)
            {
                cooldownChance = 0.3f;
            }

            // The cooldown starts only when the roll exceeds the chance, so prowess level 2 leaves
            // a 20% chance of no cooldown; levels outside 1 to 3 keep the chance at 0.
            if (percentage > cooldownChance)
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
