/*
 * A Farmer skill that plants a seed at the cast position and then usually goes into cooldown. The
 * Farmer's planting prowess level gives a chance to skip that cooldown. The skill's damage figure
 * scales a weapon base damage by the saved weapon-damage buff.
 */
using Cinemachine;
using UnityEngine;

public class Broccammer : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;

    public override int GetSkillDamageForNextLevel()
    {
        // The bonus is rounded up: a base of 10 with a saved buff of 0.25 gives 10 + ceil(2.5) =
        // 13.
        skillDamageWithoutTempBuffs = weaponBaseDamage + Mathf.CeilToInt(weaponBaseDamage *
       SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage));

        return skillDamageWithoutTempBuffs;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject seed = Instantiate(seedPrefab, position, Quaternion.identity);
        seed.GetComponent<Seed>().DefineParameters(3, currentLevel);

        // Expects the player to be a Farmer.
        Farmer farmer = StageManager.instance.player as Farmer;

        if (farmer.IsPlantingProwessLearned())
        {
            int prowessLevel = farmer.GetPlantingProwessLevel();
            float rng = Random.Range(0f, 1f);

            // Levels 1 to 3 give a 10, 20 or 30 percent chance; any other level leaves it at 0, so
            // the cooldown follows.
            float successChance = 0f;
            if (prowessLevel == 1)
            {
                successChance = 0.1f;
            }
            else if (prowessLevel == 2)
            {
                successChance = 0.2f;
            }
            else if (prowessLevel == 3)
            {
                successChance = 0.3f;
            }

            // At level 2, a roll of 0.15 skips the cooldown while a roll of 0.5 triggers it.
            if (rng > successChance)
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
