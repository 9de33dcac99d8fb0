using UnityEngine;
using Xunit;

public class AreaSelectionTests : GameTest
{
    static AreaSelectionScene.Areas Start()
    {
        StartingScreenScene.BuildPersistentManagers();
        return AreaSelectionScene.Build();
    }

    [Fact]
    public void ChoosingAnAreaStoresItAndLoadsItsMap()
    {
        AreaSelectionScene.Areas scene = Start();
        // Two frames let the scene start; the selection begins on Village, whose name shows while
        // the material holder stays hidden.
        Frames(2);
        Assert.Equal("Village", scene.parts.nameText.text);
        Assert.False(scene.parts.materialHolder.gameObject.activeSelf);

        // A right push moves to Grasslands, whose single material fills only the first image slot.
        scene.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal(MapScene.AreaName, scene.parts.nameText.text);
        Assert.True(scene.parts.materialHolder.gameObject.activeSelf);
        Assert.True(scene.parts.materialHolder.materialImages[0].gameObject.activeSelf);
        Assert.False(scene.parts.materialHolder.materialImages[1].gameObject.activeSelf);

        MapScene.BuildLoadedScenesBare();
        scene.manager.OnSelectUI(MapScene.Performed());
        // FinishFade completes the transition, so the load has happened before the checks.
        MapScene.FinishFade(scene.parts.transition);

        Assert.Equal(MapScene.AreaName, MapScene.ActiveScene);
        Assert.Equal(MapScene.AreaName, GameplayManager.instance.GetChosenArea());
        Assert.Equal(1, GameplayManager.instance.GetChosenAreaIndex());
        AssertNoScriptExceptions();
    }

    [Fact] // an area not yet available only tells so
    public void UnavailableAreaShowsComingSoonInsteadOfLoading()
    {
        AreaSelectionScene.Areas scene = Start();
        Frames(2);
        Assert.True(scene.areas[4].lockedSprite.activeSelf);

        // Right from Grasslands skips the hinted and secret areas.
        scene.manager.OnNavigateUI(MapScene.Stick(1, 0));
        // The neutral reading releases the stick between the two right pushes.
        scene.manager.OnNavigateUI(MapScene.Stick(0, 0));
        scene.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Mountain", scene.parts.nameText.text);

        scene.manager.OnSelectUI(MapScene.Performed());
        // The fade is finished anyway, so the checks below show that no load followed the select.
        MapScene.FinishFade(scene.parts.transition);

        Assert.Equal("ComingSoon", scene.parts.notificationPanel.notificationText.text);
        Assert.Equal("AreaSelection", MapScene.ActiveScene);
        Assert.Null(GameplayManager.instance.GetChosenArea());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ReturningFromAnAreaWinCompletesItAndRevealsTheNextArea()
    {
        StartingScreenScene.BuildPersistentManagers();
        // These values describe a return from a Grasslands win through exit 0; they are set before
        // Build so the scene finds them when it starts.
        GameplayManager.instance.SetChosenArea(MapScene.AreaName, 1);
        GameplayManager.instance.completedStageExitIndex = 0;
        GameplayManager.instance.hasCompletedArea = true;
        AreaSelectionScene.Areas scene = AreaSelectionScene.Build();

        // Two hundred frames give the reveal time to end.
        Frames(200);

        Assert.Equal((int)StageState.Completed, SaveStateManager.instance.LoadAreaState(1));
        Assert.Equal((int)StageState.Revealed, SaveStateManager.instance.LoadAreaState(2));
        Assert.True(scene.areas[2].gameObject.activeSelf);
        Assert.False(GameplayManager.instance.hasCompletedArea);

        // The reveal has ended, so the new area can be chosen.
        scene.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Cavern", scene.parts.nameText.text);
        AssertNoScriptExceptions();
    }

    [Fact] // reveals missing from the save are repaired from stage results
    public void SavedStageWinsRepairMissingAreaReveals()
    {
        StartingScreenScene.BuildPersistentManagers();
        // Only two stage wins of area 1 are saved, with no area states; the scene is expected to
        // derive Grasslands' completion and both reveals from them.
        SaveStateManager.instance.SaveStageState(1, 7, StageState.Completed);
        SaveStateManager.instance.SaveStageState(1, 9, StageState.Completed);
        AreaSelectionScene.Areas scene = AreaSelectionScene.Build();

        Frames(200);

        Assert.Equal((int)StageState.Completed, SaveStateManager.instance.LoadAreaState(1));
        Assert.Equal((int)StageState.Revealed, SaveStateManager.instance.LoadAreaState(2));
        Assert.Equal((int)StageState.Revealed, SaveStateManager.instance.LoadAreaState(3));
        Assert.True(scene.areas[3].gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact] // a secret last-stage win is told once; the next area win of the run reveals as usual
    public void AreaWinAfterASecretWinRevealsTheNextArea()
    {
        StartingScreenScene.BuildPersistentManagers();
        GameplayManager.instance.SetChosenArea(MapScene.AreaName, 1);
        GameplayManager.instance.hasCompletedArea = true;
        GameplayManager.instance.hasCompletedSecretLastStage = true;
        // Index 0 into Grasslands' secretAreas picks Beach, its only secret area.
        GameplayManager.instance.secretAreaIndexToOpen = 0;
        AreaSelectionScene.Areas scene = null;
        // LoadScene now rebuilds the scene and points the captured variable at the new areas, so
        // the later check reads the rebuilt Cavern.
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => scene = AreaSelectionScene.Build();
        scene = AreaSelectionScene.Build();
        Frames(200);
        Assert.Equal((int)StageState.Revealed, SaveStateManager.instance.LoadAreaState(3));

        // A second area win in the same run, with the secret flag from the first visit left as it
        // was.
        GameplayManager.instance.completedStageExitIndex = 0;
        GameplayManager.instance.hasCompletedArea = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("AreaSelection");
        Frames(200);

        Assert.Equal((int)StageState.Revealed, SaveStateManager.instance.LoadAreaState(2));
        Assert.True(scene.areas[2].gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact] // a completed area whose exit is saved revealed stays completed on a visit
    public void CompletedAreaStaysCompletedOnAVisit()
    {
        StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
        SaveStateManager.instance.SaveAreaState(2, StageState.Revealed);
        // Only saved area states are set, with no run results; ten frames are enough to see that
        // the scene does not rewrite Grasslands' state.
        AreaSelectionScene.Build();
        Frames(10);

        Assert.Equal((int)StageState.Completed, SaveStateManager.instance.LoadAreaState(1));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void VisitorNoticeOpensTheWayToTheVillage()
    {
        StartingScreenScene.BuildPersistentManagers();
        // Set before Build, so the scene shows the village notice with the new-character image and
        // the SpecialEvent text on its first frames.
        GameplayManager.instance.hasUnlockedExtraContent = true;
        AreaSelectionScene.Areas scene = AreaSelectionScene.Build();
        Frames(2);
        Assert.True(scene.parts.villageNotice.gameObject.activeSelf);
        Assert.Same(scene.parts.villageNotice.newCharacterImage, scene.parts.villageNotice.eventImage.sprite);
        Assert.Equal("SpecialEvent", scene.parts.notificationPanel.notificationText.text);

        MapScene.BuildLoadedScenesBare();
        // The special action is the notice's shortcut and loads the Village scene.
        scene.manager.OnSpecialActionUI(MapScene.Performed());
        MapScene.FinishFade(scene.parts.transition);

        Assert.Equal("Village", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact] // no visitor, no way to the village
    public void WithoutAVisitorTheVillageShortcutDoesNothing()
    {
        AreaSelectionScene.Areas scene = Start();
        Frames(2);
        Assert.False(scene.parts.villageNotice.gameObject.activeSelf);

        scene.manager.OnSpecialActionUI(MapScene.Performed());
        // Finishing a fade here makes the check mean that no load was started.
        MapScene.FinishFade(scene.parts.transition);

        Assert.Equal("AreaSelection", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BackReturnsToTheStartingScreen()
    {
        AreaSelectionScene.Areas scene = Start();
        Frames(2);
        MapScene.BuildLoadedScenesBare();

        // Going back loads StartingScreen through the same fade.
        scene.manager.OnGoBack(MapScene.Performed());
        MapScene.FinishFade(scene.parts.transition);

        Assert.Equal("StartingScreen", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }
}
