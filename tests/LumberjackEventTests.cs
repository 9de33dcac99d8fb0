/*
 * Checks that hitting the lumberjack's cage in the boss stage does nothing while the fight runs
 * and frees him once the stage has begun ending, and that the cage is gone when the save already
 * records the cabin. Both tests build the stage through one helper that places the cage,
 * optionally writes the cabin level, enters the scene and steps one frame.
 */
using UnityEngine;
using Xunit;

public class LumberjackEventTests : GameTest
{
    static readonly Vector3 CageSpot = new Vector3(1.2f, 0f, 0f);

    static StageScene EnterStageWithTheCage(out AxelUnlockEvent cage, bool lumberjackAlreadyFree = false)
    {
        StageScene stage = BossScene.BuildStage();
        // Writing level 0 before the cage is created and the scene entered means the freed state
        // is already in the save when the cage's scene starts.
        if (lumberjackAlreadyFree) SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 0);
        cage = BossScene.AxelUnlockEvent(CageSpot);
        BossScene.Enter();
        // One frame at 60 per second lets the scene's startup run before any test acts.
        EngineLoop.Step(1f / 60f);
        return stage;
    }

    [Fact]
    public void HittingTheCageAfterTheStageEndsFreesTheLumberjack()
    {
        StageScene stage = EnterStageWithTheCage(out AxelUnlockEvent cage);

        BossScene.Swing(stage, CageSpot); // during the fight the tendrils can't be broken
        Assert.Single(Object.FindObjectsOfType<AxelUnlockEvent>());
        // -1 is what the save returns for a cabin with no level stored, so the lumberjack is still
        // caged.
        Assert.Equal(-1, SaveStateManager.instance.LoadBuildingLevel(BuildingNames.LumberjackCabin));

        stage.manager.StartStageEnd();
        Frames(60); // the chisel cools down
        BossScene.Swing(stage, CageSpot);
        Assert.Equal(0, SaveStateManager.instance.LoadBuildingLevel(BuildingNames.LumberjackCabin));
        Assert.True(GameplayManager.instance.hasUnlockedExtraContent);
        Assert.False(cage.breakCollider.enabled);
        Assert.True(cage.animator.GetCurrentAnimatorStateInfo(0).IsName("Free"));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void OnceTheLumberjackIsFreeTheCageIsGoneFromTheStage()
    {
        EnterStageWithTheCage(out AxelUnlockEvent cage, lumberjackAlreadyFree: true);
        // Unity overloads == so that a destroyed object compares equal to null, which is why this
        // uses Assert.True(cage == null) and not Assert.Null.
        Assert.True(cage == null);
        AssertNoScriptExceptions();
    }
}
