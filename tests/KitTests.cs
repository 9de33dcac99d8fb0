// Each hero's kit (its signature mechanic) through the game's own classes, and the hero's stage-stats
// manager counting what the kit did.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KitTests : GameTest
{
    [Fact]
    public void SculptorPlacesABearStatueAndTheChiselCarvesIt()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Sculptor);
        // The pool's Bear Claw (two uses, a statue carved in three sculpts), as the hero's skill manager copied it.
        var bearClaw = (BearClaw)stage.Player.GetComponent<CharacterSkillManager>().characterSkills.Find(s => s is BearClaw);

        bearClaw.ApplySkillEffect(new Vector3(1f, 0f, 0f), Vector3.right, stage.Player.transform, 0f);
        BearStatue statue = Object.FindObjectOfType<BearStatue>();
        // Three chisel hits, as ChiselDamageCollider sculpts a statue it touches.
        for (int i = 0; i < 3; i++)
            statue.SculptStatue(1, 10, 0f, Vector3.zero, 1, 2f, false, 0, 0f, 0f, 1f,
                new List<StatusEffect>(), new List<float>(), new List<StatusEffect>(), new List<float>());
        Frames(2);

        AssertNoScriptExceptions();
        Assert.Equal(1, bearClaw.GetCurrentNumberOfUses());
        Assert.Equal(3, Object.FindObjectsOfType<SculptImpact>().Length);
        var stats = Assert.IsType<SculptorStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((1, 1, 1, 1), (stats.statuesPlaced, stats.woodStatuesPlaced, stats.statuesCarved, stats.woodStatuesCarved));
        Assert.Equal(0, stats.marbleStatuesCarved);
    }

    [Fact]
    public void SeamstressDashesLeaveNeedlesThatTakeOverTheTrailingThread()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Seamstress);
        Seamstress seamstress = Assert.IsType<Seamstress>(stage.Player);
        var dash = new UnityEngine.InputSystem.InputAction.CallbackContext(UnityEngine.InputSystem.InputActionPhase.Performed, 0f);

        seamstress.OnDash(dash);
        Frames(180); // past the dash and its 2 s cooldown
        seamstress.transform.position = new Vector3(3f, 0f, 0f);
        seamstress.OnDash(dash);
        Frames(2);

        AssertNoScriptExceptions();
        GroundNeedle[] needles = Object.FindObjectsOfType<GroundNeedle>();
        Assert.Equal(2, needles.Length);
        GroundNeedle second = needles[0].threads.Count == 2 ? needles[0] : needles[1];
        GroundNeedle first = second == needles[0] ? needles[1] : needles[0];
        // The first needle's thread, which trailed to her, now ends at the second needle; her new thread comes from it.
        Assert.Equal(2, second.threads.Count);
        Assert.Same(first.threads[0], second.threads[1]);
        Assert.Same(second.connectingThreadsOriginPoint, first.threads[0].connectingPoint);
        Assert.Same(seamstress.transform, second.threads[0].connectingPoint);
        Assert.Equal(new[] { second.threads[0] }, seamstress.currentConnectingThreads);
        var stats = Assert.IsType<SeamstressStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((2, 2), (stats.groundNeedlesCreated, stats.timesDodged));
    }

    [Fact]
    public void ChefPreparesTwentyEnemiesAndServes()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Chef);
        Chef chef = Assert.IsType<Chef>(stage.Player);
        var enemies = new List<Maligoo>();
        for (int i = 0; i < 20; i++) enemies.Add(EnemyScene.MakeMaligoo(100, 0f, new Vector3(-8f, i, 0f)));
        StartingScreenScene.Activate();
        Frames(1);

        // Chopped, spiced and roasted: a savoury preparation on each enemy.
        foreach (Maligoo enemy in enemies)
        {
            enemy.ApplyStatusEffect(Object.Instantiate(chef.choppedDebuff));
            enemy.ApplyStatusEffect(KitChefScene.Spiced);
            enemy.ApplyStatusEffect(KitChefScene.Roasted);
        }
        ServableAmountUI counter = Object.FindObjectOfType<ServableAmountUI>();
        Assert.Equal("20", counter.amountText.text);
        Assert.Equal(counter.activatedColor, counter.amountText.color);
        Assert.True(ServeCheckManager.instance.IsSavouryServe());

        chef.OnSpecialSkill(new UnityEngine.InputSystem.InputAction.CallbackContext(UnityEngine.InputSystem.InputActionPhase.Performed, 1f));

        AssertNoScriptExceptions();
        Assert.True(chef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ServeSuccess"));
        Assert.True(chef.GetComponent<CharacterStatus>().isInvulnerable);
        Assert.Equal(0, ServeCheckManager.instance.GetAmountOfStacks());
        Assert.Equal("0", counter.amountText.text);
        Assert.Equal(20, Assert.IsType<ChefStageStatsManager>(StageStatsManager.instance).bistroStacksCollected);
    }
}
