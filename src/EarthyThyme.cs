/*
 * A planting skill that reports its next-level damage and spawns a seed when used. With the
 * Planting Prowess perk it may skip its cooldown by chance.
 */
using UnityEngine;

public class EarthyThyme : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;

    public override int GetSkillDamageForNextLevel()
    {
        // Adds the saved weapon damage buff as a fraction of the base, rounded up; a base of 10
        // with a 0.25 buff gives 10 + 3 = 13.
        skillDamageWithoutTempBuffs = weaponBaseDamage + 
                                      Mathf.CeilToInt(weaponBaseDamage *
                                                      SaveStateManager.instance
                                                          .LoadBuffInfo(StatName.WeaponDamage));
        return skillDamageWithoutTempBuffs;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject go = Instantiate(seedPrefab, position, Quaternion.identity);
        go.GetComponent<Seed>().DefineParameters(3, currentLevel);

        Farmer farmer = ((Farmer) StageManager.instance.player);
        if (farmer.IsPlantingProwessLearned())
        {
            int level = farmer.GetPlantingProwessLevel();

            float dice = Random.Range(0f, 1f);
            float chance = 0;
            
            if (level == 1)
            {
                chance = 0.1f;
            }
            
            if (level == 2)
            {
                chance = 0.2f;
            }
            
            if (level == 3)
            {
                chance = 0.3f;
            }

            // Cooldown starts unless the roll beats the perk chance; at perk level 3 there is a
            // 30% chance the skill stays ready. Other perk levels leave the chance at 0.
            if (dice > chance) {
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }
}
