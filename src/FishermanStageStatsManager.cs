using UnityEngine;
using TMPro;

/// <summary>
/// Fills the Fisherman stats panel with the shared counters plus the catch counters.
/// </summary>
public class FishermanStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Fisherman character.
    /// </summary>
    public int trashAmount;
    public int regularFishAmount;
    public int bigFishAmount;
    public int giantFishAmount;
    public int treasureFoundAmount;

    /// <summary>
    /// Each call instantiates a new copy of the prefab loaded from Resources under
    /// "StageStats/FishermanStageStats". The caller owns the result.
    /// </summary>
    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/FishermanStageStats") as GameObject);

        FishermanStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<FishermanStageStatsUI>();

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
        _stageStatsUI.trashAmountText.text = trashAmount.ToString();
        _stageStatsUI.regularFishAmountText.text = regularFishAmount.ToString();
        _stageStatsUI.bigFishAmountText.text = bigFishAmount.ToString();
        _stageStatsUI.giantFishAmountText.text = giantFishAmount.ToString();
        _stageStatsUI.totalFishAmountText.text = (trashAmount + regularFishAmount + bigFishAmount + giantFishAmount).ToString();
        _stageStatsUI.treasureChestAmountText.text = treasureFoundAmount.ToString();

        return _stageStatsUIObject;
    }

    /// <summary>
    /// Each size is counted apart; the total shown on the panel is the sum of the four sizes.
    /// </summary>
    public void IncreaseTrashAmount(int amount)
    {
        trashAmount += amount;
    }

    public void IncreaseRegularFishAmount(int amount)
    {
        regularFishAmount += amount;
    }

    public void IncreaseBigFishAmount(int amount)
    {
        bigFishAmount += amount;
    }

    public void IncreaseGiantFishAmount(int amount)
    {
        giantFishAmount += amount;
    }

    public void IncreaseTreasureFoundAmount(int amount)
    {
        treasureFoundAmount += amount;
    }
}
