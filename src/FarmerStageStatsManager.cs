/*
 * Tracks Farmer-specific crop and popcorn counts beside the shared stage totals and writes them
 * into a FarmerStageStats panel instantiated from Resources. Unlike the Blacksmith and Chef
 * panels, it sets no weapon damage text; it fills only the battle duration, the skill damages, the
 * shared counters and the Farmer counters.
 */
using UnityEngine;
using TMPro;

public class FarmerStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Farmer character.
    /// </summary>
    public int cropsPlanted;
    public int cropsHarvested;
    /// <summary>
    /// This counter is separate from cropsHarvested, and neither increase method updates the other.
    /// </summary>
    public int goldenCropsHarvested;
    /// <summary>
    /// This counter is independent of cropsPlanted. A planting on tilled soil appears in both only
    /// if both IncreaseCropsPlanted and IncreaseCropsPlantedOnTilledSoil are called.
    /// </summary>
    public int cropsPlantedOnTilledSoil;
    public int popcornPopped;

    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/FarmerStageStats") as GameObject);

        // The prefab root must carry a FarmerStageStatsUI for the assignments below to work.
        FarmerStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<FarmerStageStatsUI>();

        // Sets all information in respective text objects.
        _stageStatsUI.battleDurationText.text = GetBattleDuration();

        // Tells the stat post game canvas to show/hide the skill damages it should.
        _stageStatsUI.DefineSkillDamages(damageDealtInfo);

        _stageStatsUI.specialSkillDamageText.text = damageDealtBySpecialCommand.ToString();
        _stageStatsUI.heartsHealedText.text = heartsHealed.ToString();
        _stageStatsUI.attacksBlockedText.text = timesBlocked.ToString();
        _stageStatsUI.criticalHitsDealtText.text = criticalHitsDealt.ToString();
        _stageStatsUI.enemiesDefeatedText.text = enemiesDefeated.ToString();
        _stageStatsUI.elitesDefeatedText.text = elitesDefeated.ToString();
        _stageStatsUI.fieldMaterialsDefeatedText.text = fieldMaterialDefeated.ToString();
        _stageStatsUI.cropsPlantedAmount.text = cropsPlanted.ToString();
        _stageStatsUI.cropsHarvestedAmount.text = cropsHarvested.ToString();
        _stageStatsUI.goldenCropsHarvestedAmount.text = goldenCropsHarvested.ToString();
        _stageStatsUI.cropsPlantedOnTilledSoilAmount.text = cropsPlantedOnTilledSoil.ToString();
        _stageStatsUI.popcornPoppedAmount.text = popcornPopped.ToString();

        // Each call returns a newly instantiated panel.
        return _stageStatsUIObject;
    }

    public void IncreaseAmountOfPopcornPopped(int amount)
    {
        popcornPopped += amount;
    }

    public void IncreaseCropsPlanted(int amount)
    {
        cropsPlanted += amount;
    }

    public void IncreaseCropsHarvested(int amount)
    {
        cropsHarvested += amount;
    }

    public void IncreaseGoldenCropsHarvested(int amount)
    {
        goldenCropsHarvested += amount;
    }

    public void IncreaseCropsPlantedOnTilledSoil(int amount)
    {
        cropsPlantedOnTilledSoil += amount;
    }
}
