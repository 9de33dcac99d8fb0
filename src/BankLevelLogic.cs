/*
 * Derives the bank's financing-system and gold-gain bonuses from its saved level.
 * LoadBuildingUnlocks reads the level once and walks every level from 1 up to it through the
 * switch. Each level's increments are summed into four locals, and the totals are written to
 * SaveStateManager in one pass at the end. Totals are rebuilt from zero on each call rather than
 * added to stored values, so calling it again with the same saved level saves the same numbers.
 */
using UnityEngine;

public class BankLevelLogic : BuildingLevelLogic
{
    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        // A level of 0 or less skips the loop entirely; -1 is handled separately just below.
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float financingSystemPerRunIncrease = 0;
        int financingSystemMaxIncrease = 0;
        int financingSystemInvestIncrease = 0;
        float currencyConversionIncrease = 0;

        // At level -1 the loop does not run, so these assignments give the same financing values
        // that level 1 adds (0.05, 20000, 5000), while the conversion bonus stays 0.
        if (buildingLevel == -1)
        {
            financingSystemPerRunIncrease = 0.05f;
            financingSystemMaxIncrease = 20000;
            financingSystemInvestIncrease = 5000;
        }

        // Each case adds only its own level's increment, so the running sums hold the total for
        // all levels up to buildingLevel. Example at level 10: per run 0.05+0.01+0.01 = 0.07, max
        // 20000+10000+20000 = 50000, invest 5000+5000 = 10000, conversion 0.03+0.03+0.04+0.10 =
        // 0.20.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                // continue jumps straight to the next level of the for loop; here it has the same
                // effect break would.
                case 1:
                    financingSystemPerRunIncrease += 0.05f;
                    financingSystemMaxIncrease += 20000;
                    financingSystemInvestIncrease += 5000;
                    // The letter discovery runs again on every call made at level 1 or above, not
                    // only when the level is first reached.
                    SaveStateManager.instance.DiscoverLetter(15);
                    continue;
                case 2:
                    currencyConversionIncrease += 0.03f;
                    continue;
                case 3:
                    financingSystemMaxIncrease += 10000;
                    continue;
                case 4:
                    currencyConversionIncrease += 0.03f;
                    continue;
                case 5: 
                    financingSystemPerRunIncrease += 0.01f;
                    continue;
                case 6:
                    currencyConversionIncrease += 0.04f;
                    continue;
                case 7:
                    financingSystemInvestIncrease += 5000;
                    continue;
                case 8:
                    financingSystemMaxIncrease += 20000;
                    continue;
                case 9:
                    financingSystemPerRunIncrease += 0.01f;
                    continue;
                case 10:
                    currencyConversionIncrease += 0.10f;
                    continue;
                case 11:
                    financingSystemInvestIncrease += 5000;
                    continue;
                case 12:
                    financingSystemPerRunIncrease += 0.01f;
                    continue;
                case 13:
                    financingSystemMaxIncrease += 30000;
                    continue;
                case 14:
                    financingSystemPerRunIncrease += 0.01f;
                    continue;
                case 15:
                    financingSystemInvestIncrease += 5000;
                    continue;
                case 16:
                    currencyConversionIncrease += 0.10f; 
                    continue;
                case 17:
                    financingSystemMaxIncrease += 40000; 
                    continue;
                case 18:
                    financingSystemInvestIncrease += 5000;
                    continue; 
                case 19:
                    financingSystemPerRunIncrease += 0.02f; 
                    continue; 
                case 20:
                    currencyConversionIncrease += 0.10f; 
                    continue;
                case 21:
                    financingSystemMaxIncrease += 50000;
                    continue;
                case 22:
                    currencyConversionIncrease += 0.10f;
                    continue;
                case 23:
                    financingSystemPerRunIncrease += 0.02f;
                    continue;
                case 24:
                    financingSystemInvestIncrease += 5000;
                    continue;
                case 25:
                    financingSystemPerRunIncrease += 0.02f;
                    continue;
                case 26:
                    currencyConversionIncrease += 0.10f;
                    continue;
                case 27:
                    financingSystemMaxIncrease += 50000;
                    continue;
                case 28:
                    financingSystemPerRunIncrease += 0.02f;
                    continue;
                case 29:
                    currencyConversionIncrease += 0.10f;
                    continue;
                case 30: 
                    financingSystemMaxIncrease += 50000;
                    continue;
                case 31:
                    financingSystemPerRunIncrease += 0.02f;
                    continue;
                case 32:
                    currencyConversionIncrease += 0.10f;
                    continue;
                case 33:
                    financingSystemPerRunIncrease += 0.03f;
                    continue;
                // Levels above 33 add nothing, so from 33 on the totals are 0.22 per run, 270000
                // max, 30000 invest and 0.80 conversion.
                default:
                    continue;
            }
        }

        // Written only after the loop so each setter receives the finished total rather than a
        // partial sum.
        SaveStateManager.instance.SetFinancingSystemAmountPerRun(financingSystemPerRunIncrease, true);
        SaveStateManager.instance.SetFinancingSystemMaxAmount(financingSystemMaxIncrease, true);
        SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(financingSystemInvestIncrease, true);
        // The conversion total goes out as a GoldGain stat buff, not through a financing setter.
        SaveStateManager.instance.SetStatBuffInfo(StatName.GoldGain, currencyConversionIncrease);

    }
}
