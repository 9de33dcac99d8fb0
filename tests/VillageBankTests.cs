using UnityEngine;
using Xunit;

// The bank (financing) and the town hall.
public class VillageBankTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>The village with a bank at the saved level (its menu and tutorials in place), entered.</summary>
    static (VillageScene, FinancingSystemMenu) EnterWithBank(int level)
    {
        VillageScene village = VillageScene.Create();
        Bank bank = village.AddBuilding<Bank>(BuildingNames.Bank);
        bank.financingSystem = VillageMenus.BuildBankMenu(village);
        bank.financingSystemTutorialPrefab = village.TutorialPrefab("FinancingTutorial");
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        return (village, bank.financingSystem);
    }

    [Fact]
    public void BankInvestsUpToItsLimitTheSumGrowsEachRunAndIsCollectedBack()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SaveBuildingLevel(BuildingNames.Bank, 1); // level 1: 5 %/run, max 20000, invest cap 5000
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        Save.SetTutorialStatus(TutorialTypes.Financing, true);
        VillageScene.GiveGold(8000);
        var (village, menu) = EnterWithBank(1);

        // Nothing invested: the menu opens choosing an amount; "max" gives the bank's cap, not all the gold.
        VillageMenus.OpenSubMenu(village, 0);
        VillageMenus.RightTrigger(village);
        Assert.Equal("5000", menu.amountToInvestText.text);
        VillageMenus.Select(village);
        Assert.Equal(3000, Save.LoadGoldAmount());
        Assert.Equal(5000, Save.LoadFinancingSystemCollectedAmount());
        Assert.Equal("3000", village.ui.goldAmountText.text);

        // Two runs end (StageManager calls this on each clear): compound growth, rounded up.
        FinancingSystemManager.instance.YieldGoldAfterRun();
        FinancingSystemManager.instance.YieldGoldAfterRun();
        Assert.Equal(5513, Save.LoadFinancingSystemCollectedAmount());

        // Next visit: the menu shows the grown sum; Select collects it all.
        EngineLoop.Reset();
        StartingScreenScene.BuildPersistentManagers();
        (village, menu) = EnterWithBank(1);
        VillageMenus.OpenSubMenu(village, 0);
        Assert.Equal("5513", menu.investedAmountText.text);
        VillageMenus.Select(village);
        Assert.Equal(8513, Save.LoadGoldAmount());
        Assert.Equal(0, Save.LoadFinancingSystemCollectedAmount());
        Assert.Equal("8513", village.ui.goldAmountText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TownHallUnlocksRerollAtSevenAndRemoveAtEight()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        VillageScene village = VillageScene.Create();
        village.AddBuilding<TownHall>(BuildingNames.TownHall);
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);

        village.UpgradeTo(0, 6);
        Assert.False(Save.IsRerollSkillsUnlocked());
        village.UpgradeTo(0, 8);
        Assert.True(Save.IsRerollSkillsUnlocked());
        Assert.True(Save.IsRemoveSkillsUnlocked());
        Assert.Equal(1f, Save.LoadBuffInfo(StatName.RerollCount));
        Assert.Equal(1f, Save.LoadBuffInfo(StatName.RemoveCount));
        Assert.Equal(0.06f, Save.LoadBuffInfo(StatName.ExperienceGain), 3);
        Assert.Equal(0.05f, Save.LoadBuffInfo(StatName.MagnetRadius), 3);
        AssertNoScriptExceptions();
    }
}
