/*
 * Base crop planted by the farmer's skills: it is watered up to a target, then harvested for its
 * cloned crop weapon. DefineParameters clones the weapon and speed buff, assigns the farmer and
 * counts the planting; WaterCrop raises hydration, swaps sprites and triggers growth spurts, heart
 * drops and a speed buff by watering-can level, then calls CompleteCrop when the target is
 * reached. CompleteCrop applies completion bonuses, locks the crop and rolls the bountiful and
 * lucky harvest perks. Damage and use changes go through virtual methods that subclasses override,
 * and the Drop methods share one pooled spawn-and-launch pattern.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class Seed : MonoBehaviour
{
    public Transform waterHitEffectSpawnPoint;
    public GameObject waterHitEffect;
    public GameObject heartCollectible;
    public GameObject goldCollectible;
    public GameObject damageEffect;
    public Transform growthSpurtSpawnPoint;
    public GameObject growthSpurtPrefab;
    public StatueCompletionUI completionUI;
    public bool isFiveHitCompletionStatue;
    public StatBuff movementSpeedBuff;
    public SpriteRenderer seedSprite;
    public Sprite secondStageSprite;
    public Sprite thirdStageSprite;
    public Sprite goldenCropSprite;
    public SpriteRenderer completionSprite;
    public CropWeapon cropWeapon;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Hydration target; WaterCrop clamps currentAmountOfHidration to it.
    /// </summary>
    protected int timesNeededToComplete;
    protected int currentAmountOfHidration;
    protected bool isComplete;
    /// <summary>
    /// Set only by a successful lucky-harvest roll and counted again at harvest.
    /// </summary>
    protected bool isGoldenCrop;
    protected bool isBuffedBySoil;
    protected bool shouldDropHealthInTilledSoil;
    protected float chanceToDropHealthOnTilledSoil;
    protected Farmer farmer;

    /// <summary>
    /// Must run before watering, since it assigns farmer, which WaterCrop and CompleteCrop read.
    /// </summary>
    public virtual void DefineParameters(int _timesNeededToComplete, int currentSkillLevel)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Planting_crop");
        timesNeededToComplete = _timesNeededToComplete;
        // Cloned so damage and use bonuses change this seed's weapon only.
        cropWeapon = Instantiate(cropWeapon);

        // The indicator's first argument is true only when more than three waterings are needed;
        // later updates pass isFiveHitCompletionStatue instead.
        if (timesNeededToComplete > 3)
        {
            completionUI.UpdateIndicator(true, 0);
        }
        else
        {
            completionUI.UpdateIndicator(false, 0);
        }

        // Applied on each non-completing watering once the can is level 6 or higher.
        movementSpeedBuff = Instantiate(movementSpeedBuff);
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectDuration = 5;
        movementSpeedBuff.effectStrength = 0.2f;

        farmer = StageManager.instance.player as Farmer;
        if (farmer.IsGrowthSpurtLearned())
        {
            SpawnGrowthSpurt();
        }

        FarmerStageStatsManager statsManager = StageStatsManager.instance as FarmerStageStatsManager;
        statsManager.IncreaseCropsPlanted(1);
    }

    public virtual void WaterCrop(int amount, int wateringCanLevel)
    {
        // A complete crop ignores watering entirely: no sound, indicator update or hit effect.
        if (isComplete)
        {
            return;
        }

        EventInstance waterInstance = RuntimeManager.CreateInstance("event:/SFX/Player/Agriana/Watering_crop");
        // Pitch is set from hydration before adding, so the first watering plays at 0, the second
        // at 1, and so on.
        waterInstance.setParameterByName("PitchShift", currentAmountOfHidration);
        currentAmountOfHidration += amount;
        RuntimeManager.AttachInstanceToGameObject(waterInstance, transform);
        waterInstance.start();
        // Releasing right after start lets FMOD free the instance when the sound ends.
        waterInstance.release();

        if (currentAmountOfHidration >= timesNeededToComplete)
        {
            // Clamping keeps overshoot at the target: 2 plus 3 toward a target of 3 gives 5,
            // stored as 3.
            currentAmountOfHidration = timesNeededToComplete;
            CompleteCrop(wateringCanLevel);
        }
        else
        {
            // With a target of 3 and 1 per watering, the first watering keeps the first sprite and
            // the second switches to the second stage; growth spurt level 2 fires on every such
            // watering.
            if (currentAmountOfHidration > 1)
            {
                seedSprite.sprite = secondStageSprite;
                if (farmer.IsGrowthSpurtLearned() && farmer.GetGrowthSpurtLevel() >= 2)
                {
                    SpawnGrowthSpurt();
                }
            }

            if (wateringCanLevel >= 5)
            {
                // A 1% roll on each non-completing watering.
                if (Random.Range(0.0f, 1.0f) <= 0.01f)
                {
                    DropHealth();
                }
            }

            if (wateringCanLevel >= 6)
            {
                StageManager.instance.player.ApplyStatusEffect(movementSpeedBuff);
            }
        }

        // Also runs after CompleteCrop hid the indicator, so its last value is the clamped target.
        completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfHidration);
        SpawnWaterHitEffect();
    }

    protected void SpawnWaterHitEffect()
    {
        GameObject hitEffect = Instantiate(waterHitEffect, waterHitEffectSpawnPoint.position, Quaternion.identity);
        float x = Random.Range(-1.0f, 1.0f);
        float y = Random.Range(-1.0f, 1.0f);
        // Atan2 of two random components gives a random angle from -180 to 180 degrees about the z
        // axis.
        hitEffect.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(x, y) * 180 / Mathf.PI);
    }

    /// <summary>
    /// Damage bonuses stack in order: weapon damage 10 with a 0.25 soil buff becomes 13, and a
    /// golden roll here then adds CeilToInt(6.5) = 7 for 20.
    /// </summary>
    protected virtual void CompleteCrop(int wateringCanLevel)
    {
        if (farmer.IsGrowthSpurtLearned() && farmer.GetGrowthSpurtLevel() >= 3)
        {
            SpawnGrowthSpurt();
        }

        if (wateringCanLevel >= 6)
        {
            // A level 6 can grants two extra weapon uses on completion.
            IncreaseCropUses(2);
        }

        // Only a crop that got a tilled-soil buff with heart drops enabled rolls here.
        if (isBuffedBySoil && shouldDropHealthInTilledSoil)
        {
            if (Random.Range(0.0f, 1.0f) <= chanceToDropHealthOnTilledSoil)
            {
                DropHealth();
            }
        }

        // From here on WaterCrop and ApplyTilledSoilBuff return early and IsCropFullyGrown reports
        // true.
        isComplete = true;
        seedSprite.sprite = thirdStageSprite;
        completionUI.gameObject.SetActive(false);

        // Bountiful runs before lucky, so its drops do not depend on the golden roll.
        CheckBountifulHarvest();
        CheckLuckyHarvest();
    }

    public bool IsCropFullyGrown()
    {
        return isComplete;
    }

    /// <summary>
    /// Counts the harvest and returns the cloned weapon; removing the seed is left to DestroyCrop.
    /// </summary>
    public virtual CropWeapon HarvestCrop()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Harvest_crop");

        FarmerStageStatsManager statsManager = StageStatsManager.instance as FarmerStageStatsManager;
        statsManager.IncreaseCropsHarvested(1);
        if (isGoldenCrop)
        {
            statsManager.IncreaseGoldenCropsHarvested(1);
        }

        return cropWeapon;
    }

    public void DestroyCrop()
    {
        Destroy(gameObject);
    }

    protected virtual void SpawnGrowthSpurt()
    {
        GameObject holyPillar = Instantiate(growthSpurtPrefab, growthSpurtSpawnPoint.position, Quaternion.identity);
        // Pillar damage is the weapon's current damage, so it includes bonuses applied before the
        // spurt.
        holyPillar.GetComponent<HolyPillar>().DefineParameters(cropWeapon.weaponDamage, 0, StageManager.instance.player.currentStats.critChance, damageEffect);
    }

    public virtual void ApplyTilledSoilBuff(float buffStrength, bool _shouldDropHealthInTilledSoil, float chanceToDropHealth)
    {
        // Each seed takes one soil buff and only while still growing; later overlaps are ignored.
        if (isComplete)
        {
            return;
        }

        if (isBuffedBySoil)
        {
            return; 
        }

        isBuffedBySoil = true;
        shouldDropHealthInTilledSoil = _shouldDropHealthInTilledSoil;
        chanceToDropHealthOnTilledSoil = chanceToDropHealth;
        // Goes through the virtual method so subclasses receive the bonus in their own stat.
        IncreaseCropDamage(buffStrength);

        FarmerStageStatsManager statsManager = StageStatsManager.instance as FarmerStageStatsManager;
        statsManager.IncreaseCropsPlantedOnTilledSoil(1);
    }

    public virtual void IncreaseCropDamage(float damageMultiplier)
    {
        // The increase is rounded up: damage 7 with multiplier 0.1 adds CeilToInt(0.7) = 1, so any
        // positive multiplier on positive damage adds at least 1.
        cropWeapon.weaponDamage += Mathf.CeilToInt(cropWeapon.weaponDamage * damageMultiplier);
    }

    public virtual void IncreaseCropUses(int amount)
    {
        cropWeapon.weaponUses += amount;
    }

    protected void DropHealth()
    {
        // The pool is searched by prefab name; null means no free instance, so a new one is
        // created and registered.
        GameObject collectable = CollectablesManager.instance.GetCollectableFromPool(heartCollectible.name);

        if (collectable == null)
        {
            collectable = Instantiate(heartCollectible, transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(collectable);
        }
        else
        {
            // Pooled hearts are moved to the seed before use, like the gold and material drops
            // below.
            collectable.transform.position = transform.position;
            collectable.SetActive(true);
        }

        // Each axis gets its own offset from -0.4 to 0.4, so the landing point lies in a square
        // around the seed.
        float dropYPostion = Random.Range(-0.4f, 0.4f);
        float dropXPosition = Random.Range(-0.4f, 0.4f);
        Vector3 dropPosition = new Vector3(dropXPosition, dropYPostion, 0);
        Vector3 position = transform.position + dropPosition;
        collectable.GetComponent<Collectable>().LaunchProjectile(position);
    }

    protected void DropGold()
    {
        GameObject collectable = CollectablesManager.instance.GetCollectableFromPool(goldCollectible.name);

        if (collectable == null)
        {
            collectable = Instantiate(goldCollectible, transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(collectable);
        }
        else
        {
            collectable.transform.position = transform.position;
            collectable.SetActive(true);
        }

        float dropYPostion = Random.Range(-0.4f, 0.4f);
        float dropXPosition = Random.Range(-0.4f, 0.4f);
        Vector3 dropPosition = new Vector3(dropXPosition, dropYPostion, 0);
        Vector3 position = transform.position + dropPosition;

        GoldCollectable goldCollectable = collectable.GetComponent<GoldCollectable>();
        // Gold per drop is 1% of the stage win target rounded up: a target of 250 gives 3.
        goldCollectable.goldAmount = Mathf.CeilToInt(StageManager.instance.amountOfGoldForWinning * 0.01f);
        goldCollectable.LaunchProjectile(position);
    }

    protected void DropMaterial()
    {
        // One collectable is spawned and launched per returned entry, each with its own offset.
        foreach (GameObject material in StageManager.instance.GetMaterialToDrop())
        {
            GameObject collectable = CollectablesManager.instance.GetCollectableFromPool(material.name);

            if (collectable == null)
            {
                collectable = Instantiate(material, transform.position, Quaternion.identity);
                CollectablesManager.instance.AddCollectableToPool(collectable);
            }
            else
            {
                collectable.transform.position = transform.position;
                collectable.SetActive(true);
            }

            float dropYPostion = Random.Range(-0.4f, 0.4f);
            float dropXPosition = Random.Range(-0.4f, 0.4f);
            Vector3 dropPosition = new Vector3(dropXPosition, dropYPostion, 0);
            Vector3 position = transform.position + dropPosition;
            collectable.GetComponent<Collectable>().LaunchProjectile(position);
        }
    }

    /// <summary>
    /// Levels 1 to 3 give a 10%, 20% or 30% chance; any other level leaves it at 0, so no golden
    /// crop.
    /// </summary>
    protected virtual void CheckLuckyHarvest()
    {
        if (farmer.IsLuckyHarvestLearned())
        {
            int currentLuckLevel = farmer.GetLuckyHarvestLevel();
            float randomPercentage = Random.Range(0.0f, 1.0f);

            float goldenCropChance = 0;
            if (currentLuckLevel == 1)
            {
                goldenCropChance = 0.1f;
            }
            else if (currentLuckLevel == 2)
            {
                goldenCropChance = 0.2f;
            }
            else if (currentLuckLevel == 3)
            {
                goldenCropChance = 0.3f;
            }

            // Strict comparison: a roll equal to the chance fails.
            if (randomPercentage < goldenCropChance)
            {
                isGoldenCrop = true;
                seedSprite.sprite = goldenCropSprite;
                // A golden crop gains 50% damage, rounded up by IncreaseCropDamage.
                IncreaseCropDamage(0.5f);
            }
        }
    }

    /// <summary>
    /// Only the current level's reward is rolled: level 1 a 5% heart, level 2 a 50% material drop,
    /// level 3 a 50% gold drop; other levels roll nothing.
    /// </summary>
    protected virtual void CheckBountifulHarvest()
    {
        if (farmer.IsBountifulHarvestLearned())
        {
            int currentBountifulHarvestLevel = farmer.GetBountifulHarvestLevel();

            if (currentBountifulHarvestLevel == 1)
            {
                if (Random.Range(0.0f, 1.0f) < 0.05f)
                {
                    DropHealth();
                }
            }
            else if (currentBountifulHarvestLevel == 2)
            {
                if (Random.Range(0.0f, 1.0f) < 0.5)
                {
                    DropMaterial();
                }
            }
            else if (currentBountifulHarvestLevel == 3)
            {
                if (Random.Range(0.0f, 1.0f) < 0.5)
                {
                    DropGold();
                }
            }
        }
    }
}
