/*
 * Reports next-level damage from the base damage and the saved weapon-damage buff, rounded up.
 * Activating it spawns a seed where the skill is used. It then sets cooldown, skipped only by a
 * lucky roll when the farmer has learned planting prowess.
 */
using TMPro;
using UnityEngine;
public class CorntlingGun : CharacterSkill
{
    public GameObject seedPrefab;
    public int weaponBaseDamage;
    #region Skill Methods
    public override int GetSkillDamageForNextLevel()
    {
        #region Display Code
        // For example, base 12 with a 0.5 buff gives 12 + ceil(6) = 18, while a 0.3 buff gives 12
        // + ceil(3.6) = 16.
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

            // Cooldown starts when the roll is greater than the chance for the prowess level: 0.1,
            // 0.2 or 0.3 for levels 1 to 3. Any other level keeps 0, so nearly every roll starts
            // cooldown.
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
