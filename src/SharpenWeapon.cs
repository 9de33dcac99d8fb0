using UnityEngine;

/// <summary>
/// Active skill that buffs the equipped weapon's sharpness through the blacksmith and fires a fan
/// of sparkles. Their damage scales with the current sharpness level. It has several charges per
/// cooldown, loaded on first use and refilled when the cooldown starts. Without a weapon, it
/// neither fires nor spends a charge.
/// </summary>
public class SharpenWeapon : CharacterSkill
{
    public GameObject sparklePrefab;

    public int maxHits = 5;
    public float critBonusPerLevel = 0.05f;

    private int maxSharpnessLevel = 1;
    private Blacksmith blacksmith;
    private bool isFirstUse = true;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    /// <summary>
    /// Level 2 allows 10 buffed hits, level 3 raises the sharpness cap to 2 and level 4 adds a
    /// charge. Any other level raises the cap to 3.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            maxHits = 10;
        }
        else if(currentLevel == 3)
        {
            maxSharpnessLevel = 2;
        }
        else if(currentLevel == 4)
        {
            IncreaseNumberOfUses(1);
        }
        else
        {
            maxSharpnessLevel = 3;
        }

    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Charges are loaded from numberOfUses on the first cast rather than at initialization.
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }

        if (blacksmith.HasWeaponEquipped())
        {
            // The buff is applied before the sparkles spawn, so they use the sharpness level it
            // sets.
            blacksmith.ApplySharpnessBonus(maxSharpnessLevel, maxHits, critBonusPerLevel);
            
            // Three sparkles fan out at 0 and ±15 degrees from the aim. From level 4, two more at
            // ±30 make five.
            SpawnSparkle(0, position, direction, _critChance);
            SpawnSparkle(15, position, direction, _critChance);
            SpawnSparkle(-15, position, direction, _critChance);
            
            if(currentLevel >= 4)
            {
                SpawnSparkle(30, position, direction, _critChance);
                SpawnSparkle(-30, position, direction, _critChance);
            }

            currentNumberOfUses--;
            UpdateNumberOfUses(false);

            // Using the last charge refills them and starts the cooldown.
            if(currentNumberOfUses <= 0)
            {
                currentNumberOfUses = numberOfUses;
                isInCooldown = true;
            }
        }
    }

    private void SpawnSparkle(float angleOffset, Vector3 position, Vector3 direction, float _critChance)
    {
        GameObject spawnedObject = Instantiate(sparklePrefab, position, Quaternion.identity);
        SharpenningSparkle sharpenningSparkle = spawnedObject.GetComponent<SharpenningSparkle>();
        // Damage is skill damage times sharpness level, so 10 at level 2 deals 20. Rotation is the
        // aim angle plus the fan offset.
        sharpenningSparkle.DefineParameters(skillDamage * blacksmith.GetCurrentSharpnessLevel(), 0,_critChance);
        sharpenningSparkle.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + angleOffset);
    }

}
