/*
 * Collects Blacksmith-specific counters during a stage on top of the shared StageStatsManager
 * statistics. At the end, it builds a results panel from the BlacksmithStageStats prefab under
 * Resources and writes each value into a text field. Each forging method adds to both its own
 * weapon-type counter and the weaponsForged total, so forging through these methods keeps the
 * total equal to the three type counts combined. The upgrade level is kept as a high-water mark
 * rather than a sum.
 */
using UnityEngine;
using TMPro;

public class BlacksmithStageStatsManager : StageStatsManager
{
    /// <summary>
    /// Inherited class that defines stage statistics for the Blacksmith character.
    /// </summary>
    public int axesForged;
    public int spearsForged;
    public int claymoresForged;
    /// <summary>
    /// This running total is raised by all three forging methods and has no increase method of its
    /// own.
    /// </summary>
    public int weaponsForged;
    public int weaponsBroken;
    /// <summary>
    /// This is the highest level seen, changed only upward by SetHighestUpgradeLevel.
    /// </summary>
    public int highestUpgradeLevel;
    public int legendaryWeaponsForgedAmount;

    public override GameObject GetStageStatsUI()
    {
        GameObject _stageStatsUIObject;

        // Loads prefab asset.
        _stageStatsUIObject = Instantiate(Resources.Load("StageStats/BlacksmithStageStats") as GameObject);

        // The prefab root must carry a BlacksmithStageStatsUI for the text assignments below to
        // work.
        BlacksmithStageStatsUI _stageStatsUI = _stageStatsUIObject.GetComponent<BlacksmithStageStatsUI>();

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
        _stageStatsUI.axesForged.text = axesForged.ToString();
        _stageStatsUI.spearsForged.text = spearsForged.ToString();
        _stageStatsUI.claymoresForged.text = claymoresForged.ToString();
        _stageStatsUI.weaponsForged.text = weaponsForged.ToString();
        _stageStatsUI.weaponsBroken.text = weaponsBroken.ToString();
        _stageStatsUI.highestUpgradeLevel.text = highestUpgradeLevel.ToString();
        _stageStatsUI.elementalReactionsAmount.text = legendaryWeaponsForgedAmount.ToString();

        // Each call instantiates a new panel, and the caller receives that live object.
        return _stageStatsUIObject;
    }

    public void IncreaseAmountOfAxesForged(int amount)
    {
        axesForged += amount;
        // For example, forging 2 axes and then 1 spear leaves axesForged at 2, spearsForged at 1
        // and weaponsForged at 3.
        weaponsForged += amount;
    }

    public void IncreaseAmountOfSpearsForged(int amount)
    {
        spearsForged += amount;
        weaponsForged += amount;
    }

    public void IncreaseAmountOfClaymoresForged(int amount)
    {
        claymoresForged += amount;
        weaponsForged += amount;
    }

    public void IncreaseAmountOfWeaponsBroken()
    {
        // The count always rises by exactly one per call, with no amount parameter.
        weaponsBroken += 1;
    }

    public void SetHighestUpgradeLevel(int amount)
    {
        // For example, calls with 3, 1 and 5 leave 5. Equal, lower or negative values leave the
        // mark unchanged.
        if (amount > highestUpgradeLevel)
        {
            highestUpgradeLevel = amount;
        }
    }

    public void IncreaseAmountOfLegendaryWeapons(int amount)
    {
        legendaryWeaponsForgedAmount += amount;
    }
}
