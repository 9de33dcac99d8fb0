using UnityEngine;
using TMPro;

/// <summary>
/// Fills the Seamstress stats panel with the shared counters plus the needle and thread counters.
/// </summary>
public class SeamstressStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Seamstress character.
    /// </summary>
    public int groundNeedlesCreated;
    public int lightningBoltsSummoned;
    public int timesDodged;
    public int threadsCut;

    /// <summary>
    /// Each call instantiates a new copy of the prefab loaded from Resources under
    /// "StageStats/SeamstressStageStats". The caller owns the result.
    /// </summary>
    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/SeamstressStageStats") as GameObject);

        SeamstressStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<SeamstressStageStatsUI>();

        // Sets all information in respective text objects.
        _stageStatsUI.battleDurationText.text = GetBattleDuration();
        _stageStatsUI.weaponDamageText.text = damageDealtByWeapon.ToString();

        // Tells the stat post game canvas to show/hide the skill damages it should.
        _stageStatsUI.DefineSkillDamages(damageDealtInfo);

        _stageStatsUI.specialSkillDamageText.text = damageDealtBySpecialCommand.ToString();
        _stageStatsUI.dodgeSkillDamageText.text = damageDealtByDodgeSkill.ToString();
        _stageStatsUI.heartsHealedText.text = heartsHealed.ToString();
        _stageStatsUI.attacksBlockedText.text = timesBlocked.ToString();
        _stageStatsUI.criticalHitsDealtText.text = criticalHitsDealt.ToString();
        _stageStatsUI.enemiesDefeatedText.text = enemiesDefeated.ToString();
        _stageStatsUI.elitesDefeatedText.text = elitesDefeated.ToString();
        _stageStatsUI.fieldMaterialsDefeatedText.text = fieldMaterialDefeated.ToString();
        _stageStatsUI.groundNeedlesAmount.text = groundNeedlesCreated.ToString();
        _stageStatsUI.lightningBoltsAmount.text = lightningBoltsSummoned.ToString();
        _stageStatsUI.timesDodged.text = timesDodged.ToString();
        _stageStatsUI.threadsCutAmount.text = threadsCut.ToString();

        return _stageStatsUIObject;
    }

    /// <summary>
    /// Each counter is independent. A dodge that drops a needle calls both of the first two.
    /// </summary>
    public void IncreaseAmountOfGroundNeedlesCreated(int amount)
    {
        groundNeedlesCreated += amount;
    }

    public void IncreaseAmountOfDodges(int amount)
    {
        timesDodged += amount;
    }

    public void IncreaseAmountOfLightningBoltsSummoned(int amount)
    {
        lightningBoltsSummoned += amount;
    }

    public void IncreaseAmountOfThreadsCut(int amount)
    {
        threadsCut += amount;
    }
}
