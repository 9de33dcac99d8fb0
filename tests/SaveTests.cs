using System.IO;
using UnityEngine;
using Xunit;
using static CrossCuttingScene;

public class SaveTests : GameTest
{
    [Fact]
    public void ProgressIsSavedAtOnceAndLoadedOnTheNextStart()
    {
        Boot();
        Frames(2);
        Assert.False(SaveStateManager.instance.CheckSaveFile());

        SaveStateManager.instance.SaveMaterialInfo(3, 12);
        SaveStateManager.instance.SaveDifficultySetting(DifficultySetting.Hard);

        Restart();
        Frames(2);
        Assert.True(SaveStateManager.instance.CheckSaveFile());
        Assert.Equal(12, SaveStateManager.instance.LoadMaterialAmount(3));
        Assert.Equal(DifficultySetting.Hard, SaveStateManager.instance.LoadDifficultySetting());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BackupIsTakenEvery900UnscaledSecondsAndStandsInForALostSave()
    {
        Boot();
        Frames(1);
        SaveStateManager.instance.SaveMaterialInfo(3, 12);
        Time.timeScale = 0f; // paused: the backup clock runs on unscaled time
        Frames(1, 899f);
        Assert.False(File.Exists(SaveFile("saveStateBackup.dat")));
        Frames(1, 2f);
        Assert.True(File.Exists(SaveFile("saveStateBackup.dat")));

        // A newer main save that still has materials wins over the backup.
        SaveStateManager.instance.SaveMaterialInfo(3, 20);
        Restart();
        Assert.Equal(20, SaveStateManager.instance.LoadMaterialAmount(3));

        // With the main save gone, the backup is loaded.
        File.Delete(SaveFile("saveState.dat"));
        Restart();
        Assert.True(SaveStateManager.instance.CheckSaveFile());
        Assert.Equal(12, SaveStateManager.instance.LoadMaterialAmount(3));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BackupReplacesAMainSaveThatHasNoMaterials()
    {
        Boot();
        Frames(1);
        SaveStateManager.instance.SaveDifficultySetting(DifficultySetting.Hard);
        byte[] mainWithoutMaterials = File.ReadAllBytes(SaveFile("saveState.dat"));
        SaveStateManager.instance.SaveMaterialInfo(3, 12);
        SaveStateManager.instance.SaveBackup();
        File.WriteAllBytes(SaveFile("saveState.dat"), mainWithoutMaterials);

        Restart();
        Assert.Equal(12, SaveStateManager.instance.LoadMaterialAmount(3));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void OldSaveIsFixedUpOnceWhenSteamStatsArrive()
    {
        Boot();
        // A save from before version 1: the grasslands hidden chest opened and its side boss beaten.
        SaveStateManager.instance.SaveStageState(1, 6, StageState.Completed);
        SaveStateManager.instance.SaveStageState(1, 7, StageState.Completed);
        Assert.Equal(0f, SaveStateManager.instance.GetCurrentSaveStateVersion());

        Frames(2); // SteamStatsManager asks for the stats; the reply runs the fix-up
        Assert.Equal(1f, SaveStateManager.instance.GetCurrentSaveStateVersion());
        Assert.Equal(1, SaveStateManager.instance.GetAmountOfHiddenChestsOpened());
        Assert.True(SaveStateManager.instance.CheckIfBossIsDefeated(BossNames.GreatMaligtopus));
        Assert.True(Achieved("HiddenChest_FirstTime"));
        Assert.True(Achieved("GreatMaligtopus_FirstWin"));

        // Once the save carries version 1 the fix-up is not run again.
        SaveStateManager.instance.IncreaseAmountOfHiddenChestsOpened();
        Restart();
        Frames(2);
        Assert.Equal(2, SaveStateManager.instance.GetAmountOfHiddenChestsOpened());
        AssertNoScriptExceptions();
    }
}
