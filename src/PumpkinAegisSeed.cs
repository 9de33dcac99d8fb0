/*
 * Seed variant whose harvest gives the player a pumpkin aegis buff instead of a crop weapon.
 * DefineParameters clones the aegis and movement-speed buffs, SetSkillReference stores the
 * planting skill, and DefinePumpkinAegisParameters stores the stats, assigns the farmer and pushes
 * the values into the buff. Damage and use bonuses from the base seed's soil, watering and luck
 * paths land in skillDamage and skillDuration here, and each change re-sends every value to the
 * buff. Because farmer and plantingSkill are only set by those later calls, both must run before
 * the seed is watered, buffed or harvested.
 */
using UnityEngine;

public class PumpkinAegisSeed : Seed
{
    public PumpkinAegisBuff pumpkinAegisBuff;

    private int skillDamage;
    private float skillDuration;
    private float blockChance;
    private float skillKnockback;
    private float critChance;
    private float timeBetweenBursts;
    private float burstSizeMultiplier;
    private bool shouldCauseBursts;
    private bool shouldApplyStun;
    private bool shouldSpawnHugeExplosion;

    private CharacterSkill plantingSkill;

    /// <summary>
    /// Replaces the base setup without calling it: no crop weapon is cloned, no growth spurt is
    /// spawned and no planting is counted here; DefinePumpkinAegisParameters and HarvestCrop cover
    /// the spurt and the count.
    /// </summary>
    public override void DefineParameters(int _timesNeededToComplete, int currentSkillLevel)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Planting_crop");
        // Works on a clone so the values pushed into the buff stay with this seed.
        pumpkinAegisBuff = Instantiate(pumpkinAegisBuff);
        timesNeededToComplete = _timesNeededToComplete;

        if (timesNeededToComplete > 3)
        {
            completionUI.UpdateIndicator(true, 0);
        }
        else
        {
            completionUI.UpdateIndicator(false, 0);
        }

        movementSpeedBuff = Instantiate(movementSpeedBuff);
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectDuration = 5;
        movementSpeedBuff.effectStrength = 0.2f;
    }

    public void SetSkillReference(CharacterSkill _plantingSkill)
    {
        plantingSkill = _plantingSkill;
    }

    protected override void SpawnGrowthSpurt()
    {
        GameObject holyPillar = Instantiate(growthSpurtPrefab, growthSpurtSpawnPoint.position, Quaternion.identity);
        // Pillar damage comes from skillDamage, because this seed never clones a crop weapon.
        holyPillar.GetComponent<HolyPillar>().DefineParameters(skillDamage, 0, StageManager.instance.player.currentStats.critChance, damageEffect);
    }

    public override void IncreaseCropDamage(float damageMultiplier)
    {
        // Example: skillDamage 10 with multiplier 0.25 adds CeilToInt(2.5) = 3, giving 13, and the
        // buff is refreshed with it.
        skillDamage += Mathf.CeilToInt(skillDamage * damageMultiplier);
        pumpkinAegisBuff.DefineBuffParameters(skillDamage, skillKnockback, skillDuration, critChance, blockChance, plantingSkill.GetCurrentLevel());
    }

    public override void IncreaseCropUses(int amount)
    {
        // Each use becomes 2.5 of buff duration, so the base CompleteCrop call with 2 uses adds 5.
        skillDuration += 2.5f * amount;
        pumpkinAegisBuff.DefineBuffParameters(skillDamage, skillKnockback, skillDuration, critChance, blockChance, plantingSkill.GetCurrentLevel());
    }

    public void DefinePumpkinAegisParameters(int _skillDamage, float _skillKnockback, float _skillDuration, float _critChance, float _blockChance)
    {
        skillDamage = _skillDamage;
        skillDuration = _skillDuration;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        blockChance = _blockChance;

        // In this subclass farmer is first assigned here, and WaterCrop and CompleteCrop read it.
        farmer = StageManager.instance.player as Farmer;

        if (farmer.IsGrowthSpurtLearned())
        {
            SpawnGrowthSpurt();
        }
        pumpkinAegisBuff.DefineBuffParameters(skillDamage, skillKnockback, skillDuration, critChance, blockChance, plantingSkill.GetCurrentLevel());
    }

    public override CropWeapon HarvestCrop()
    {
        Farmer player = StageManager.instance.player as Farmer;

        // If the aegis is already equipped nothing happens and the seed stays; null is returned in
        // both cases, so no weapon is handed back.
        if (!player.isPumpkinAegisEquiped)
        {
            pumpkinAegisBuff.DefineBuffParameters(skillDamage, skillKnockback, skillDuration, critChance, blockChance, plantingSkill.GetCurrentLevel());

            FarmerStageStatsManager statsManager = StageStatsManager.instance as FarmerStageStatsManager;
            // The planted count is raised at harvest here; DefineParameters does not raise it.
            statsManager.IncreaseCropsPlanted(1);

            if (isGoldenCrop)
            {
                statsManager.IncreaseGoldenCropsHarvested(1);
            }

            soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Harvest_crop");
            player.ApplyStatusEffect(pumpkinAegisBuff);
            // The seed removes itself once the buff is applied.
            Destroy(gameObject);
        }

        return null;
    }
}
