/*
 * Plantable crop that fills with water hit by hit and, once complete, becomes a banana turret that
 * fires at random enemies in range for a set time. Both DefineParameters and
 * DefineTurretnanaParameters must run before watering. WaterCrop advances hydration and stage
 * animations until CompleteCrop converts the crop, FireBananaProjectile starts the firing clock,
 * and Update plays the vanish animation once skillDuration has passed. Farmer skills hook in
 * throughout: Growth Spurt spawns pillars, and Lucky Harvest can make the crop golden for extra
 * banana damage.
 */
using UnityEngine;

public class TurretnanaTree : Seed
{
    public Animator animator;
    public Transform firingPoint;
    public GameObject bananaProjectilePrefab;
    int skillDamage;
    float skillKnockback;
    float critChance;
    float range;

    float skillDuration;
    int bananasPerShot;

    bool shouldBananaExplode;
    bool shouldLeaveBananaPeel;
    float bananaPeelDuration;
    float bananaPeelBuffStrength;

    float bananaPeelCreateChance;
    float elapsedTime;
    bool isFiring;
    bool isVanishing;

    void Update()
    {
        if (!isVanishing)
        {
            if (isFiring)
            {
                elapsedTime += Time.deltaTime;
                // The test is strictly greater than, so with a duration of 10 the vanish starts on
                // the first frame after 10 seconds of firing. Setting isVanishing then stops all
                // further counting.
                if (elapsedTime > skillDuration)
                {
                    isFiring = false;
                    isVanishing = true;
                    animator.Play("Vanish");
                }
            }

        }
    }

    /// <summary>
    /// Starts the growth phase: it plays the planting sound, stores how many waterings complete the
    /// crop, and counts one crop planted in the farmer stage statistics.
    /// </summary>
    public override void DefineParameters(int _timesNeededToComplete, int currentSkillLevel)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Planting_crop");
        timesNeededToComplete = _timesNeededToComplete;
        // Passes true to the indicator only when more than three waterings are needed, so a target
        // of 5 gives true and a target of 3 gives false.
        if(timesNeededToComplete > 3)
        {
            completionUI.UpdateIndicator(true, 0);
        }
        else
        {
            completionUI.UpdateIndicator(false, 0);
        }

        // Clones the referenced buff so the settings below change only this crop's copy: a 5
        // second effect of strength 0.20 that WaterCrop applies.
        movementSpeedBuff = Instantiate(movementSpeedBuff);
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectDuration = 5f;
        movementSpeedBuff.effectStrength = 0.20f;

        (StageStatsManager.instance as FarmerStageStatsManager).IncreaseCropsPlanted(1);
    }

    protected override void SpawnGrowthSpurt()
    {
        // Spawns a HolyPillar with the turret's current skillDamage, no knockback and the player's
        // current crit chance, so it must run after skillDamage is assigned.
        GameObject holyPillarInstance = Instantiate(growthSpurtPrefab, growthSpurtSpawnPoint.position, Quaternion.identity);
        HolyPillar pillar = holyPillarInstance.GetComponent<HolyPillar>();
        pillar.DefineParameters(skillDamage, 0f, StageManager.instance.player.currentStats.critChance, damageEffect);
    }

    /// <summary>
    /// Stores the combat values and caches the Farmer. WaterCrop, CompleteCrop and
    /// CheckLuckyHarvest dereference the Farmer, so this must run before the crop is watered.
    /// </summary>
    public void DefineTurretnanaParameters(int _skillDamage, float _skillKnockback, float _skillDuration, int _bananasPerShot, float _critChance, float _range, bool _shouldBananaExplode, bool _shouldLeaveBananaPeel, float _bananaPeelCreateChance, float _bananaPeelDuration, float _bananaPeelBuffStrength)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = _skillDuration;
        range = _range;
        bananasPerShot = _bananasPerShot;
        shouldBananaExplode = _shouldBananaExplode;
        shouldLeaveBananaPeel = _shouldLeaveBananaPeel;
        bananaPeelCreateChance = _bananaPeelCreateChance;
        bananaPeelDuration = _bananaPeelDuration;
        bananaPeelBuffStrength = _bananaPeelBuffStrength;

        farmer = StageManager.instance.player as Farmer;
        if(farmer.IsGrowthSpurtLearned())
        {
            SpawnGrowthSpurt();
        }
    }
    public override void WaterCrop(int amount, int wateringCanLevel)
    {
        if (isComplete)
        {
            return;
        }
        FMOD.Studio.EventInstance soundInstance = FMODUnity.RuntimeManager.CreateInstance("event:/SFX/Player/Agriana/Watering_crop");
        // The pitch parameter uses hydration from before this watering is added, so the first
        // watering plays at 0.
        soundInstance.setParameterByName("PitchShift", currentAmountOfHidration);
        currentAmountOfHidration += amount;

        FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundInstance, transform);
        soundInstance.start();
        soundInstance.release();

        // Hydration is clamped to the target. For example, with a target of 3, a hydration of 2
        // and an amount of 2, the value stored is 3 and the crop completes.
        if (currentAmountOfHidration >= timesNeededToComplete)
        {
            currentAmountOfHidration = timesNeededToComplete;
            CompleteCrop(wateringCanLevel);
        }
        else
        {
            // Only the exact values 2 and 4 switch stages, so a watering that jumps from 1 to 3
            // skips the Stage2 animation and its pillar.
            if (currentAmountOfHidration == 2)
            {
                animator.Play("Stage" + 2.ToString());
                if (farmer.IsGrowthSpurtLearned() && farmer.GetGrowthSpurtLevel() >= 2)
                {
                    SpawnGrowthSpurt();
                }
            }
            if (currentAmountOfHidration == 4)
            {
                animator.Play("Stage" + 3.ToString());
                if (farmer.IsGrowthSpurtLearned() && farmer.GetGrowthSpurtLevel() >= 2)
                {
                    SpawnGrowthSpurt();
                }
            }

            // Can levels of 5 and up give a 1% chance per watering to drop health, and levels of 6
            // and up also give the player the cloned speed buff.
            if (wateringCanLevel >= 5)
            {
                if(Random.Range(0f, 1f) <= 0.01f)
                {
                    DropHealth();
                }
            }

            if (wateringCanLevel >= 6)
            {
                StageManager.instance.player.ApplyStatusEffect(movementSpeedBuff);
            }
        }

        completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfHidration);

        SpawnWaterHitEffect();
    }

    /// <summary>
    /// Runs when hydration reaches the target. Growth Spurt level 3 spawns a pillar, the harvest
    /// checks run, a level 6 can adds 5 seconds of firing through IncreaseCropUses(2), and tilled
    /// soil may drop health.
    /// </summary>
    protected override void CompleteCrop(int wateringCanLevel)
    {
        if (farmer.IsGrowthSpurtLearned() && farmer.GetGrowthSpurtLevel() >= 3)
        {
            SpawnGrowthSpurt();
        }

        CheckBountifulHarvest();
        CheckLuckyHarvest();

        if (wateringCanLevel >= 6)
        {
            IncreaseCropUses(2);
        }
        if (isBuffedBySoil && shouldDropHealthInTilledSoil)
        {
            if (Random.Range(0f, 1f) <= chanceToDropHealthOnTilledSoil)
            {
                DropHealth();
            }
        }
        // Setting isComplete makes every later WaterCrop call return early.
        gameObject.layer = LayerMask.NameToLayer("SkillCollider");
        completionUI.gameObject.SetActive(false);
        isComplete = true;
        animator.Play("Start");
    }

    public override void IncreaseCropDamage(float damageMultiplier)
    {
        // The added part is rounded up: damage 10 with a multiplier of 0.25 becomes 10 + ceil(2.5)
        // = 13.
        skillDamage += Mathf.CeilToInt(skillDamage * damageMultiplier);
    }
    public override void IncreaseCropUses(int amount)
    {
        skillDuration += 2.5f * amount;
    }

    void FireBananaProjectile()
    {
        if(!isFiring)
        {
            isFiring = true;
        }
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Turretnana_shot");

        // Looks for colliders on the Enemy, EnemyBoss and FieldEvent layers within range; if none
        // are found, no banana is created.
        Collider2D[] enemiesThatCanBeTargeted = Physics2D.OverlapCircleAll(transform.position, range, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));
        if(enemiesThatCanBeTargeted.Length != 0)
        {
            for (int i = 0; i < bananasPerShot; i++)
            {
                // Each banana picks its target on its own, so several bananas can go at the same
                // enemy. The direction passed on is the unnormalised offset from the firing point.
                int randomIndex = Random.Range(0, enemiesThatCanBeTargeted.Length);

                Vector3 targetPosition = enemiesThatCanBeTargeted[randomIndex].transform.position - firingPoint.position;
                GameObject bananaProjectileInstance = Instantiate(bananaProjectilePrefab, firingPoint.position, Quaternion.identity);
                BananaProjectile bananaProjectile = bananaProjectileInstance.GetComponent<BananaProjectile>();
                if (isGoldenCrop)
                {
                    // Golden crops add half the damage, rounded up, so a damage of 7 becomes 7 +
                    // ceil(3.5) = 11.
                    bananaProjectile.DefineParameters(targetPosition, skillDamage + Mathf.CeilToInt(skillDamage * 0.5f), skillKnockback, critChance, shouldBananaExplode, shouldLeaveBananaPeel, bananaPeelCreateChance, bananaPeelDuration, bananaPeelBuffStrength, isGoldenCrop);
                }
                else
                {
                    bananaProjectile.DefineParameters(targetPosition, skillDamage, skillKnockback, critChance, shouldBananaExplode, shouldLeaveBananaPeel, bananaPeelCreateChance, bananaPeelDuration, bananaPeelBuffStrength, isGoldenCrop);
                }
            }
        }

    }

    protected override void CheckLuckyHarvest()
    {
        if (farmer.IsLuckyHarvestLearned())
        {
            int luckyHarvestLevel = farmer.GetLuckyHarvestLevel();

            float randomChance = Random.Range(0f, 1f);
            float chanceToIncreaseWeaponLevel = 0f;
            // Lucky Harvest levels 1, 2 and 3 give 10%, 20% and 30%; any other level leaves the
            // chance at 0.
            if (luckyHarvestLevel == 1)
            {
                chanceToIncreaseWeaponLevel = 0.1f;
            }
            else if (luckyHarvestLevel == 2)
            {
                chanceToIncreaseWeaponLevel = 0.2f;
            }
            else if (luckyHarvestLevel == 3)
            {
                chanceToIncreaseWeaponLevel = 0.3f;
            }

            if (randomChance < chanceToIncreaseWeaponLevel)
            {
                isGoldenCrop = true;
                animator.SetFloat("isBlueBanana", 1f);
            }
        }
    }

}
