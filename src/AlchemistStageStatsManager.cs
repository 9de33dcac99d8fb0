using UnityEngine;
using TMPro;

/// <summary>
/// Fills the Alchemist stats panel with the counters shared through StageStatsManager plus four
/// Alchemist-only counters.
/// </summary>
public class AlchemistStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Alchemist character.
    /// </summary>

    public int reactionsCaused;
    public int forbiddenExperimentsAmount;
    public int successfulConcoctions;
    public int failedConcoctions;

    /// <summary>
    /// Each call instantiates a new copy of the prefab loaded from a Resources folder under
    /// "StageStats/AlchemistStageStats". The caller owns the returned object.
    /// </summary>
    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/AlchemistStageStats") as GameObject);

        AlchemistStageStats _stageStatsUI = _stageStatsUIObject.GetComponent<AlchemistStageStats>();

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
        _stageStatsUI.reactionsCaused.text = reactionsCaused.ToString();
        _stageStatsUI.forbiddenExperimentsPerformed.text = forbiddenExperimentsAmount.ToString();
        _stageStatsUI.successfulConcoctions.text = successfulConcoctions.ToString();
        _stageStatsUI.failedConcoctions.text = failedConcoctions.ToString();

        return _stageStatsUIObject;
    }

    /// <summary>
    /// Increases amount of reactions caused by the character.
    /// </summary>
    /// <param name="amount"></param>
    public void IncreaseAmountOfReactionsCaused(int amount)
    {
        // Amounts are added as given, with no range check. The same holds for the other counters
        // in this class.
        reactionsCaused += amount;
    }

    /// <summary>
    /// Increases the amount of Forbidden experiments performed in the stage, i.e. useful throws.
    /// </summary>
    /// <param name="amount"></param>
    public void IncreaseAmountOfForbiddenExperimentsPerformed(int amount)
    {
        forbiddenExperimentsAmount += amount;
    }

    /// <summary>
    /// Increases the amount of successful concoctions in the stage.
    /// </summary>
    /// <param name="amount"></param>
    public void IncreaseAmountOfSuccessfulConcoctions(int amount)
    {
        successfulConcoctions += amount;
    }

    /// <summary>
    /// Increases the amount of failed concoctions in the stage.
    /// </summary>
    /// <param name="amount"></param>
    public void IncreaseAmountOfFailedConcoctions(int amount)
    {
        failedConcoctions += amount;
    }
}
