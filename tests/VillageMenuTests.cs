/*
 * Two tests seed the save, build the village with VillageScene, activate it and step two frames,
 * then drive it through VillageMenus input and check the save, texts and animator states. The
 * first follows a building tutorial from its first display, through Back, to its close, and shows
 * that it is not offered again. The second reads the town hall's level list and closes it with two
 * Backs.
 */
using UnityEngine;
using Xunit;

// The building tutorials and the building level list.
public class VillageMenuTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>
    /// True when the named state is the current state on animator layer 0; the tests use it to tell
    /// Show from Hide.
    /// </summary>
    static bool Playing(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]
    public void SelectingABuildingShowsItsUnseenTutorialOnceAndBackClosesIt()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SaveBuildingLevel(BuildingNames.Bank, 1); // a save that reached level 1 without the tutorial
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        VillageScene village = VillageScene.Create();
        Bank bank = village.AddBuilding<Bank>(BuildingNames.Bank);
        bank.financingSystem = VillageMenus.BuildBankMenu(village);
        bank.financingSystemTutorialPrefab = village.TutorialPrefab("FinancingTutorial");
        // Objects stay inactive until Activate; the two 1/60 s frames let them start before any
        // input is sent.
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);

        VillageMenus.OpenSubMenu(village, 0);
        TutorialInGameUIManager tutorial = village.OpenTutorial();
        Assert.NotNull(tutorial);
        // The tutorial is marked seen as soon as it opens, not when it closes, which is why
        // reopening the bank below shows none.
        Assert.True(Save.IsTutorialAlreadySeen(TutorialTypes.Financing));

        // While it is open, Back goes to the tutorial; its Hide animation's end closes it.
        VillageMenus.Back(village);
        Assert.True(Playing(tutorial.animator, "Hide"));
        tutorial.TransitionFinished();
        // This frame lets the closed tutorial leave the UI, so OpenTutorial no longer finds it.
        EngineLoop.Step(1f / 60f);
        Assert.Null(village.OpenTutorial());

        // Back now goes to the bank menu (cancel the amount, then close); opening the bank again shows no tutorial.
        VillageMenus.Back(village);
        VillageMenus.Back(village);
        VillageMenus.OpenSubMenu(village, 0);
        Assert.Null(village.OpenTutorial());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void LevelListShowsEachLevelsRewardWithReachedLevelsUnlocked()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SaveBuildingLevel(BuildingNames.TownHall, 1);
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        VillageScene village = VillageScene.Create();
        // Three levels costing 10, 20 and 30 gold; their effect values become "+1", "+2" and "+3",
        // and AddBuilding sets the max level to 3.
        BuildingLevelInfo[] levels = { village.Level(10), village.Level(20), village.Level(30) };
        for (int i = 0; i < levels.Length; i++) levels[i].nextLevelEffectValue = "+" + (i + 1);
        village.AddBuilding<TownHall>(BuildingNames.TownHall, levels);
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);

        village.manager.SetSelectedBuilding(0);
        VillageMenus.Select(village);
        village.manager.OnLeftBumperPressed(VillageScene.Performed());
        BuildingLevelListManager list = village.ui.buildingUpgradeUI.levelListManager;
        Assert.True(Playing(list.animator, "Show"));
        Assert.Equal("TownHall", list.buildingName.text);
        Assert.Equal("Lv 1", list.levelInfoCells[0].levelNumberText.text);
        // Cell i shows level i + 1 and the NextLevel key followed by levels[i]'s value, so cell 1
        // reads "NextLevel +2".
        Assert.Equal("NextLevel +2", list.levelInfoCells[1].levelEffectText.text);
        Assert.Equal(Color.white, list.levelInfoCells[0].background.color);     // level 1 reached
        Assert.NotEqual(Color.white, list.levelInfoCells[1].background.color);  // level 2 not yet
        // BuildUpgradeUI makes 40 cells, and with three levels every cell from the fourth on stays
        // hidden.
        Assert.False(list.levelInfoCells[3].gameObject.activeSelf);             // no 4th level

        // Back closes the list first, then the panel.
        VillageMenus.Back(village);
        // The first Back hides only the list and leaves the panel showing; the second Back hides
        // the panel.
        Assert.True(Playing(list.animator, "Hide"));
        Assert.True(Playing(village.ui.buildingUpgradeUI.animator, "Show"));
        VillageMenus.Back(village);
        Assert.True(Playing(village.ui.buildingUpgradeUI.animator, "Hide"));
        AssertNoScriptExceptions();
    }
}
