/*
 * Reports the skill's next-level damage as base damage plus a rounded-up share from the saved
 * weapon-damage buff. Activation spawns a seed at the given position and then sets the cooldown
 * flag. The flag is always set when planting prowess is not learned, and set with a level-based
 * probability when it is.
 */
using TMPro;
using UnityEngine;
public class ChillingMint : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;
    #region Skill Methods
    public override int GetSkillDamageForNextLevel()
    {
        #region Display Code
        // Rounding up means any nonzero buff adds at least 1: base 7 with a 0.1 buff gives 7 +
        // ceil(0.7) = 8.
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

            // The random roll must exceed the prowess chance for cooldown to start. At level 3
            // (0.3), rolls up to 0.3 leave the skill ready. An unrecognised level keeps the chance
            // at 0, which almost always starts cooldown.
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
