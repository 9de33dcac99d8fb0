/*
 * Runs a skill that reports its next-level damage as the base damage plus a rounded-up
 * weapon-damage buff share. On activation it spawns a seed and then decides whether the skill
 * enters cooldown. A farmer who has learned planting prowess gets a chance, scaled by prowess
 * level, to skip that cooldown.
 */
using TMPro;
using UnityEngine;
public class Carrodrill : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;
    #region Skill Methods
    public override int GetSkillDamageForNextLevel()
    {
        #region Display Code
        // The buff fraction is multiplied and then rounded up, so base 10 with a 0.25 buff gives
        // 10 + ceil(2.5) = 13.
        skillDamageWithoutTempBuffs = weaponBaseDamage + Mathf.CeilToInt(weaponBaseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage));
        return skillDamageWithoutTempBuffs;
        #endregion
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        //Summons seeds upon level up
        GameObject levelUpEffect = Instantiate(seedPrefab, position, Quaternion.identity);
        levelUpEffect.GetComponent<Seed>().DefineParameters(3, currentLevel);
        Farmer farmer = StageManager.instance.player as Farmer;
        if (farmer.IsPlantingProwessLearned())
        {
            //Add chance to no charge cooldown
            int prowessLevel = farmer.GetPlantingProwessLevel();
            float noChargeChance = Random.Range(0.0f, 1.0f);
            float chanceToSkipCooldown = 0.0f;
            if (prowessLevel == 1)
            {
                //10% chance
                chanceToSkipCooldown = 0.1f;
            }
            else if (prowessLevel == 2)
            {
                //20% chance
                chanceToSkipCooldown = 0.2f;
            }
            else if (prowessLevel == 3)
            {
                //30% chance
                chanceToSkipCooldown = 0.3f;
            }

            // Cooldown starts only when the roll is above the chance. At prowess level 2, a roll
            // of 0.15 skips cooldown and 0.5 does not. Levels outside 1 to 3 leave the chance at
            // 0, so cooldown starts unless the roll is exactly 0.
            if (noChargeChance > chanceToSkipCooldown)
            {
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }
    #endregion
}
