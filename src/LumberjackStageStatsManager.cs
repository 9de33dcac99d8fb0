using UnityEngine;
using TMPro;

/// <summary>
/// Fills the Lumberjack stats panel with the shared counters plus the tree and lumber counters.
/// </summary>
public class LumberjackStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Lumberjack character.
    /// </summary>
    public int treesCut;
    public int lumberCollected;
    public int treesCutByHatchet;
    public int lumberCollectedByHatchet;

    /// <summary>
    /// Each call instantiates a new copy of the prefab loaded from Resources under
    /// "StageStats/LumberjackStageStats". The caller owns the result.
    /// </summary>
    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/LumberjackStageStats") as GameObject);

        LumberjackStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<LumberjackStageStatsUI>();

        // Sets all information in respective text objects.
        _stageStatsUI.battleDurationText.text = GetBattleDuration();
        _stageStatsUI.weaponDamageText.text = damageDealtByWeapon.ToString();

        // Tells the stat post game canvas to show/hide the skill damages it should.
        _stageStatsUI.DefineSkillDamages(damageDealtInfo);

        _stageStatsUI.specialSkillDamageText.text = damageDealtBySpecialCommand.ToString();
        _stageStatsUI.heartsHealedText.text = heartsHealed.ToString();
        _stageStatsUI.attacksBlockedText.text = timesBlocked.ToString();
        _stageStatsUI.criticalHitsDealtText.text = criticalHitsDealt.ToString();
        _stageStatsUI.enemiesDefeatedText.text = enemiesDefeated.ToString();
        _stageStatsUI.elitesDefeatedText.text = elitesDefeated.ToString();
        _stageStatsUI.fieldMaterialsDefeatedText.text = fieldMaterialDefeated.ToString();
        _stageStatsUI.treesCut.text = treesCut.ToString();
        _stageStatsUI.lumberCollected.text = lumberCollected.ToString();
        _stageStatsUI.treesCutByHatchet.text = treesCutByHatchet.ToString();
        _stageStatsUI.lumberCollectedByHatchet.text = lumberCollectedByHatchet.ToString();

        return _stageStatsUIObject;
    }

    /// <summary>
    /// Hatchet cuts and hatchet lumber are counted apart and do not add to the plain counters.
    /// </summary>
    public void IncreaseAmountOfTreesCut(int amount)
    {
        treesCut += amount;
    }

    public void IncreaseAmountOfTreesCutByHatchet(int amount)
    {
        treesCutByHatchet += amount;
    }

    public void IncreaseAmountOfLumberCollected(int amount)
    {
        lumberCollected += amount;
    }

    public void IncreaseAmountOfLumberCollectedByHatchet(int amount)
    {
        lumberCollectedByHatchet += amount;
    }
}
