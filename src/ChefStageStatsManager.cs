/*
 * Counts Chef-specific stage events (enemies chopped, candied, spiced, frosted, roasted and
 * served, plus bistro stacks collected) alongside the shared StageStatsManager totals. Each
 * Increase method adds its amount to a single counter with no clamping, so a negative amount
 * lowers that count. GetStageStatsUI instantiates the ChefStageStats prefab from Resources, fills
 * the shared values and then each Chef counter as plain integers, and returns the new object.
 */
using UnityEngine;
using TMPro;

public class ChefStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Chef character.
    /// </summary>
    public int bistroStacksCollected;
    public int enemiesChopped;
    public int enemiesCandied;
    public int enemiesSpiced;
    public int enemiesFrosted;
    public int enemiesRoasted;
    public int enemiesServed;

    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/ChefStageStats") as GameObject);

        // The prefab root must carry a ChefStageStatsUI, since every text assignment below goes
        // through it.
        ChefStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<ChefStageStatsUI>();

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
        _stageStatsUI.enemiesChopped.text = enemiesChopped.ToString();
        _stageStatsUI.enemiesCandied.text = enemiesCandied.ToString();
        _stageStatsUI.enemiesFrosted.text = enemiesFrosted.ToString();
        _stageStatsUI.enemiesSpiced.text = enemiesSpiced.ToString();
        _stageStatsUI.enemiesRoasted.text = enemiesRoasted.ToString();
        // The bistroStacksCollected counter is written into the panel field named bistroStacks.
        _stageStatsUI.bistroStacks.text = bistroStacksCollected.ToString();
        _stageStatsUI.enemiesServed.text = enemiesServed.ToString();

        // Each call creates another panel instance, and the caller receives it.
        return _stageStatsUIObject;
    }

    public void IncreaseAmountOfEnemiesChopped(int amount)
    {
        // No method here updates more than one counter, so one event that should count in two
        // categories needs two calls.
        enemiesChopped += amount;
    }

    public void IncreaseAmountOfEnemiesCandied(int amount)
    {
        enemiesCandied += amount;
    }

    public void IncreaseAmountOfEnemiesSpiced(int amount)
    {
        enemiesSpiced += amount;
    }

    public void IncreaseAmountOfEnemiesFrosted(int amount)
    {
        enemiesFrosted += amount;
    }

    public void IncreaseAmountOfEnemiesRoasted(int amount)
    {
        enemiesRoasted += amount;
    }

    public void IncreaseAmountOfEnemiesServed(int amount)
    {
        enemiesServed += amount;
    }

    public void IncreaseAmountOfBistroStacksCollected(int amount)
    {
        bistroStacksCollected += amount;
    }
}
