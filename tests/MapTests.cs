/*
 * Exercises the area map through its input handlers and the clip events that the animator would
 * send, then checks the save, the run state in GameplayManager and the scene that becomes active.
 * Each test goes through Enter, which builds the persistent managers, picks the area, runs an
 * optional setup and only then builds the map. The setup therefore writes the save or run state
 * before the map exists, and the frames stepped afterwards let the map act on it.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Shortcuts to the two singletons that the tests set up and inspect.
    /// </summary>
    static SaveStateManager Save => SaveStateManager.instance;
    static GameplayManager Gameplay => GameplayManager.instance;

    /// <summary>The persistent managers, the area chosen on AreaSelection, then <paramref name="before"/> (the save or
    /// run state the map finds), then the map itself.</summary>
    static MapScene.Map Enter(Action before = null, params StageBuff[] buffKinds)
    {
        StartingScreenScene.BuildPersistentManagers();
        Gameplay.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);
        // Runs after the managers exist but before BuildMap, so whatever it writes is already
        // there when the map is built.
        before?.Invoke();
        return MapScene.BuildMap(buffKinds);
    }

    [Fact]
    public void ChoosingABossStageRecordsItAndOpensCharacterSelection()
    {
        // The saved Revealed state overrides stage 1's inspector state of Hinted, so one push
        // right can reach it.
        MapScene.Map map = Enter(() => Save.SaveStageState(MapScene.AreaIndex, 1, StageState.Revealed));
        Frames(2);
        Assert.Equal("Stage 1", map.parts.nameText.text);

        map.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Stage 2", map.parts.nameText.text);

        // Set before selecting, so the character selection load builds only a camera and canvas.
        MapScene.BuildLoadedScenesBare();
        map.manager.OnSelectUI(MapScene.Performed());
        MapScene.FinishFade(map.parts.transition);

        Assert.Equal("CharacterSelectionScreen", MapScene.ActiveScene);
        // The chosen stage is the stage's nextSceneName, and its index is its position in the
        // map's list.
        Assert.Equal("Grasslands_2", Gameplay.GetChosenStage());
        Assert.Equal(1, Gameplay.GetChosenStageIndex());
        Assert.True(Gameplay.isAreaBossStage);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void CompletedStagesRollBuffsThatLastUntilTheNextRun()
    {
        MapScene.Map map = Enter(() =>
        {
            // A save whose stage buff chance is certain.
            object state = typeof(SaveStateManager).GetField("saveState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Save);
            state.GetType().GetField("stageBuffChance").SetValue(state, 2f);
            Save.SaveStageState(MapScene.AreaIndex, 0, StageState.Completed);
            Save.SaveStageState(MapScene.AreaIndex, 1, StageState.Revealed);
        }, StageBuff.Material);
        Frames(2);

        Assert.Equal(StageBuff.Material, map.stages[0].currentBuff);
        Assert.True(map.stages[0].materialBuffParticle.activeSelf);
        Assert.Equal(StageBuff.None, map.stages[1].currentBuff);
        Assert.True(map.manager.materialBuffHolder.activeSelf);
        Assert.False(map.manager.goldBuffHolder.activeSelf);
        // After the roll this returns false, which is what keeps a reload from rolling again.
        Assert.False(Gameplay.ShouldCheckForStageBuffs());

        // Coming back without a run keeps the rolled buffs, even where another buff would now be rolled.
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => map = MapScene.BuildMap(StageBuff.Gold);
        UnityEngine.SceneManagement.SceneManager.LoadScene(MapScene.AreaName);
        Frames(3);
        Assert.Equal(StageBuff.Material, map.stages[0].currentBuff);

        // Choosing the stage carries its buff into the run.
        map.manager.OnSelectUI(MapScene.Performed());
        Frames(1);
        Assert.Equal(StageBuff.Material, Gameplay.GetCurrentStageBuff());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WinningAStageCompletesItAndRevealsItsExit()
    {
        News news = ScriptableObject.CreateInstance<News>();
        news.id = 5;
        MapScene.Map map = Enter(() =>
        {
            // Stands in for a won run of stage 0; false marks the normal exit.
            Gameplay.SetChosenStage("Grasslands_1", 0, StageBuff.None);
            Gameplay.SetCompletedStage(0, false);
        });
        // Set after BuildMap but before any frame, so they are in place during the 60 frames in
        // which the completion is handled.
        map.stages[0].hasMailForCompleting = true;
        map.stages[0].newsForCompleting.Add(news);

        Frames(60);
        Assert.Equal((int)StageState.Completed, Save.LoadStageState(MapScene.AreaIndex, 0));
        // The news added to stage 0 is marked discovered through its id, 5.
        Assert.True(Save.IsNewsDiscovered(5));
        Assert.True(map.stages[0].animator.GetCurrentAnimatorStateInfo(0).IsName("Complete"));

        // The "Complete" clip's event reveals the exit.
        map.stages[0].gameObject.SendMessage("CompleteAnimationFinished");
        Frames(120);
        Assert.Equal((int)StageState.Revealed, Save.LoadStageState(MapScene.AreaIndex, 1));
        Assert.True(map.stages[1].gameObject.activeSelf);
        // The completed-stage flag is cleared once the completion has been handled.
        Assert.False(Gameplay.hasCompletedStage);

        map.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Stage 2", map.parts.nameText.text);
        AssertNoScriptExceptions();
    }

    [Fact] // a secret exit reveals the secret stage
    public void WinningThroughASecretExitRevealsTheSecretStage()
    {
        MapScene.Map map = Enter(() =>
        {
            Gameplay.SetChosenStage("Grasslands_1", 0, StageBuff.None);
            // true marks the win as made through the secret exit.
            Gameplay.SetCompletedStage(0, true);
        });

        Frames(180);

        Assert.Equal((int)StageState.Revealed, Save.LoadStageState(MapScene.AreaIndex, 4));
        Assert.True(map.stages[4].gameObject.activeSelf);
        Assert.Equal(1, Save.GetAmountOfSecretExitsRevealed());
        // The normal exit stays unrevealed: stage 1 has no saved state and still reads -1.
        Assert.Equal(-1, Save.LoadStageState(MapScene.AreaIndex, 1));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void HiddenChestGivesItsGoldAndMaterialsOnce()
    {
        MapScene.Map map = Enter();
        Frames(2);
        // With no save entries written, one push right from stage 1 lands on the hidden chest.
        map.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Stage Chest", map.parts.nameText.text);

        // Gold, materials, counters and the Completed state are all asserted right after
        // selecting, before any frame has run.
        map.manager.OnSelectUI(MapScene.Performed());

        Assert.True(map.chest.gameObject.activeSelf);
        Assert.Equal(3, Save.LoadMaterialAmount(7));
        Assert.Equal(40, Gameplay.GetGoldAmount());
        Assert.Equal(40, Save.LoadGoldAmount());
        Assert.Equal(1, Save.GetAmountOfHiddenChestsOpened());
        Assert.Equal((int)StageState.Completed, Save.LoadStageState(MapScene.AreaIndex, 2));

        // Select closes the chest (after its show and hide clips), and the opened chest stays empty.
        map.chest.FinishShowing();
        map.manager.OnSelectUI(MapScene.Performed());
        map.chest.FinishHiding();
        Assert.False(map.chest.gameObject.activeSelf);
        map.manager.OnSelectUI(MapScene.Performed());
        Assert.False(map.chest.gameObject.activeSelf);
        Assert.Equal(40, Gameplay.GetGoldAmount());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void MimicChestLeadsIntoItsStage()
    {
        MapScene.Map map = Enter();
        Frames(2);
        // Right, back to neutral, then right again: two steps from stage 1 land on the mimic.
        map.manager.OnNavigateUI(MapScene.Stick(1, 0));
        map.manager.OnNavigateUI(MapScene.Stick(0, 0));
        map.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal("Stage Mimic", map.parts.nameText.text);

        map.manager.OnSelectUI(MapScene.Performed());
        Assert.True(map.chest.gameObject.activeSelf);
        Assert.Equal(4f, map.chest.animator.GetFloat("chestType"));

        // The mimic clip's events.
        MapScene.BuildLoadedScenesBare();
        // These two calls stand in for the mimic clip's events; the second one starts the fade to
        // character selection.
        map.chest.StartMimicSound();
        map.chest.StartMimicStage();
        MapScene.FinishFade(map.parts.transition);

        Assert.Equal("CharacterSelectionScreen", MapScene.ActiveScene);
        Assert.Equal("Grasslands_Mimic", Gameplay.GetChosenStage());
        // 3 is the mimic's position in the map's stage list.
        Assert.Equal(3, Gameplay.GetChosenStageIndex());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BackReturnsToAreaSelection()
    {
        MapScene.Map map = Enter();
        Frames(2);
        MapScene.BuildLoadedScenesBare();

        map.manager.OnGoBack(MapScene.Performed());
        MapScene.FinishFade(map.parts.transition);

        Assert.Equal("AreaSelection", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact] // the village only while a visitor notice shows
    public void VisitorNoticeOpensTheWayToTheVillage()
    {
        // Unlocking extra content before the map is built is what makes the visitor notice appear.
        MapScene.Map map = Enter(() => Gameplay.hasUnlockedExtraContent = true);
        Frames(2);
        Assert.True(map.parts.villageNotice.gameObject.activeSelf);
        MapScene.BuildLoadedScenesBare();

        map.manager.OnSpecialActionUI(MapScene.Performed());
        MapScene.FinishFade(map.parts.transition);

        Assert.Equal("Village", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void CompletionJewelsShowEachHerosBestDifficulty()
    {
        StartingScreenScene.BuildPersistentManagers();
        Gameplay.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);
        Gameplay.SetChosenStage("Grasslands_1", 0, StageBuff.None);
        // Hard is saved before Easy for the Sculptor, and the test expects the Hard jewel, so the
        // lower difficulty saved later does not replace it.
        Save.SaveStageCompleteCharacterState(MapScene.AreaIndex, 0, CharacterClass.Sculptor, DifficultySetting.Hard);
        Save.SaveStageCompleteCharacterState(MapScene.AreaIndex, 0, CharacterClass.Sculptor, DifficultySetting.Easy);

        GameObject go = StartingScreenScene.Make("CompletionJewels");
        CompletionJewelManager jewels = go.AddComponent<CompletionJewelManager>();
        jewels.easyCompletionJewel = new Sprite();
        jewels.normalCompletionJewel = new Sprite();
        jewels.hardCompletionJewel = new Sprite();
        jewels.malignousCompletionJewel = new Sprite();
        foreach (CharacterClass hero in new[] { CharacterClass.Chef, CharacterClass.Sculptor })
        {
            CompletionJewel jewel = StartingScreenScene.Child(go, hero + "Jewel", typeof(CompletionJewel)).GetComponent<CompletionJewel>();
            jewel.characterClass = hero;
            jewel.jewelImage = StartingScreenScene.Child(jewel.gameObject, "Image", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            jewels.completionJewels.Add(jewel);
        }
        // The jewels are placed on Activate, with no frame stepped after it.
        StartingScreenScene.Activate();

        Assert.Same(jewels.hardCompletionJewel, jewels.completionJewels[1].jewelImage.sprite);
        // The Chef has no saved completion, so its image gets no sprite.
        Assert.Null(jewels.completionJewels[0].jewelImage.sprite);
        AssertNoScriptExceptions();
    }
}
