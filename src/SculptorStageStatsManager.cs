using UnityEngine;
using TMPro;

/// <summary>
/// Fills the Sculptor stats panel with the shared counters plus the statue and idol counters.
/// </summary>
public class SculptorStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Sculptor character.
    /// </summary>
    public int statuesPlaced;
    public int woodStatuesPlaced;
    public int marbleStatuesPlaced;
    public int statuesCarved;
    public int woodStatuesCarved;
    public int marbleStatuesCarved;
    public int idolsPlaced;
    public int goldCollectedByCollectorsIdol;
    public int expCollectedByCollectorsIdol;

    /// <summary>
    /// Each call instantiates a new copy of the prefab loaded from Resources under
    /// "StageStats/SculptorStageStats". The caller owns the result.
    /// </summary>
    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/SculptorStageStats") as GameObject);

        SculptorStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<SculptorStageStatsUI>();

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
        _stageStatsUI.statuesPlaced.text = statuesPlaced.ToString();
        _stageStatsUI.woodStatuesPlaced.text = woodStatuesPlaced.ToString();
        _stageStatsUI.marbleStatuesPlaced.text = marbleStatuesPlaced.ToString();
        _stageStatsUI.statuesCarved.text = statuesCarved.ToString();
        _stageStatsUI.woodStatuesCarved.text = woodStatuesCarved.ToString();
        _stageStatsUI.marbleStatuesCarved.text = marbleStatuesCarved.ToString();
        _stageStatsUI.idolsPlaced.text = idolsPlaced.ToString();
        _stageStatsUI.goldCollectedByCollectorsIdol.text = goldCollectedByCollectorsIdol.ToString();
        _stageStatsUI.expCollectedByCollectorsIdol.text = expCollectedByCollectorsIdol.ToString();

        return _stageStatsUIObject;
    }

    /// <summary>
    /// Each statue adds to the total and to its wood or marble counter. A statue is wooden unless
    /// told otherwise, as SculptorStatue.isWoodenStatue is.
    /// </summary>
    public void IncreaseAmountOfStatuesPlaced(int amount, bool isWoodenStatue = true)
    {
        statuesPlaced += amount;

        if (isWoodenStatue)
        {
            woodStatuesPlaced += amount;
        }
        else
        {
            marbleStatuesPlaced += amount;
        }
    }

    public void IncreaseAmountOfStatuesCarved(int amount, bool isWoodenStatue)
    {
        statuesCarved += amount;

        if (isWoodenStatue)
        {
            woodStatuesCarved += amount;
        }
        else
        {
            marbleStatuesCarved += amount;
        }
    }

    /// <summary>
    /// Icons are the idols the panel shows.
    /// </summary>
    public void IncreaseAmountOfIconsPlaced(int amount)
    {
        idolsPlaced += amount;
    }

    public void IncreaseGoldCollectedByCollectorsIdol(int amount)
    {
        goldCollectedByCollectorsIdol += amount;
    }

    public void IncreaseExpCollectedByCollectorsIdol(int amount)
    {
        expCollectedByCollectorsIdol += amount;
    }
}
