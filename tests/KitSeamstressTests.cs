// The Seamstress's kit: a run started from the character selection screen, the hero
// spawned from Characters/Seamstress with everything she throws, leaves and levels loaded from src/Resources.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HeroScene;

public class KitSeamstressTests : GameTest
{
    /// <summary>Her run, started from the selection screen (HeroScene.EnterRunFromSelection).</summary>
    static StageScene EnterRun() => EnterRunFromSelection(CharacterClass.Seamstress);

    [Fact]
    public void TheYarnBallHitsTheEnemyAimedAtThenBouncesToTheNextForHalf()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        Enemy first = stage.SpawnEnemy(new Vector3(1.5f, 0f, 0f));
        Enemy second = stage.SpawnEnemy(new Vector3(1.5f, 2f, 0f));
        PointMouseAt(first.transform.position);

        var attack = stage.Part<CharacterAttack>();
        attack.OnAttack(Press());
        Frames(1);
        attack.OnAttack(Release()); // one throw
        Frames(30);

        AssertNoScriptExceptions();
        Assert.Equal(90, Health(first));
        Assert.Equal(95, Health(second)); // the yarn's damage halves at each bounce
        Assert.Empty(Object.FindObjectsOfType<YarnBallProjectile>()); // its one bounce spent
    }

    [Fact]
    public void HerDashLeavesANeedleThreadedToHerAndSewingJourneyHooksItAndFliesHerThroughAnEnemy()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        seamstress.transform.position = Vector3.zero;
        PointMouseAt(new Vector3(5f, 0f, 0f));
        seamstress.OnDash(Press());
        Frames(30);

        GroundNeedle needle = Assert.Single(Object.FindObjectsOfType<GroundNeedle>());
        Assert.Equal(Vector3.zero, needle.transform.position);
        ConnectingThread thread = Assert.Single(seamstress.currentConnectingThreads);
        Assert.Same(needle.threads[0], thread);

        // Her thread trails after her as she walks away.
        seamstress.transform.position = new Vector3(-1.5f, 0f, 0f);
        Frames(2);
        Assert.Equal(Vector3.Distance(needle.connectingThreadsOriginPoint.position, new Vector3(-1.5f, 0.16f, 0f)), thread.spriteRenderer.size.x, 3);

        // Sewing Journey at the needle: the hook flies, passes the enemy, catches on the needle and pulls her there.
        Enemy enemy = stage.SpawnEnemy(new Vector3(-0.7f, 0f, 0f));
        PointMouseAt(needle.transform.position);
        seamstress.OnSpecialSkill(Press());
        Assert.Single(Object.FindObjectsOfType<SewingJourneyHook>());
        Frames(90);

        AssertNoScriptExceptions();
        Assert.Empty(Object.FindObjectsOfType<SewingJourneyHook>());
        Assert.True(Vector3.Distance(seamstress.transform.position, needle.transform.position) < 0.2f);
        Assert.False(stage.Part<CharacterStatus>().isImmobilized);
        Assert.Equal(100 - 10 - 20, Health(enemy)); // the hook's 10, then her journey at twice that
        Assert.True(stage.Part<CharacterSkillManager>().GetSpecialSkill().IsInCooldown());
    }

    /// <summary>Her skills that hurt an enemy standing a step ahead, where she aims, as soon as they are cast.</summary>
    static readonly string[] StrikingSkills = { "BouncingYarn", "ButtonMayhem", "PointyPins", "ReapingCloth", "Reelerang", "SewingSnipe" };

    [Fact]
    public void TwoSkillsTakenAtLevelUpFromHerPoolHurtTheEnemyAhead()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();

        // Level up until two striking skills were on offer and taken (other levels take the first offer).
        var taken = new List<CharacterSkill>();
        for (int level = 0; level < 20 && taken.Count < 2; level++)
        {
            seamstress.IncreaseExperience(0, true);
            Frames(2);
            FinishLevelUpClip(seamstress);
            Frames(1);
            panel.FinishShowing();
            List<CharacterSkill> offers = panel.chosenSkillsHolders.Select(h => h.GetSkillInfo()).ToList();
            Assert.All(offers, o => Assert.Contains(skills.skillPool.skillList, p => p.skillID == o.skillID));
            int pick = offers.FindIndex(o => StrikingSkills.Contains(o.GetType().Name) && !taken.Any(t => t.skillID == o.skillID));
            if (pick >= 0) taken.Add(offers[pick]);
            panel.SelectSkill(System.Math.Max(pick, 0));
            seamstress.OnSelectUI(Press());
            panel.FinishHiding();
            Frames(2);
        }
        Assert.Equal(2, taken.Count);

        // Each, cast from its slot at an enemy a step ahead (somewhere new, away from what the other one left), hurts it.
        var slots = new System.Action<UnityEngine.InputSystem.InputAction.CallbackContext>[] { skills.OnSkill1, skills.OnSkill2, skills.OnSkill3, skills.OnSkill4, skills.OnSkill5 };
        float x = 0f;
        foreach (CharacterSkill skill in taken)
        {
            int slot = stage.ui.GetSkillIndicatorIndex(skill.skillID);
            Assert.InRange(slot, 0, 4);
            seamstress.transform.position = new Vector3(x, 0f, 0f);
            Enemy enemy = stage.SpawnEnemy(new Vector3(x + 1f, 0f, 0f));
            x += 15f;
            PointMouseAt(enemy.transform.position);
            slots[slot](Press());
            skills.FinishSkillAnimation();
            Frames(30);
            Assert.True(Health(enemy) < 100, skill.GetType().Name + " did not hurt the enemy");
            Object.Destroy(enemy.gameObject);
        }
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FlowyFabricFromHerPoolGivesHerDashASecondChargeSoTwoDashesInARowLeaveTwoNeedles()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();
        PointMouseAt(new Vector3(5f, 0f, 0f));

        // Taken as a level-up choice does it: Flowy Fabric finds her dodge, Style and Substance, by its ID.
        seamstress.GetSkill(Object.Instantiate(skills.skillPool.skillList.Single(s => s is FlowyFabric)));
        Assert.Equal(2, skills.GetDodgeSkill().GetCurrentNumberOfUses());

        seamstress.OnDash(Press());
        Frames(20); // the 0.2 s dash
        seamstress.OnDash(Press());
        Frames(20);
        seamstress.OnDash(Press()); // no charge left: refused until the cooldown has passed
        Frames(2);

        AssertNoScriptExceptions();
        Assert.Equal(2, Object.FindObjectsOfType<GroundNeedle>().Length);
        Assert.True(skills.GetDodgeSkill().IsInCooldown());
        Assert.Equal(2, ((SeamstressStageStatsManager)StageStatsManager.instance).groundNeedlesCreated);
    }

    [Fact]
    public void ShockingThreadsWaitsForAThreadInReachThenShocksHersAndTheEnemyOnIt()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        CharacterSkill shocking = Object.Instantiate(skills.skillPool.skillList.Single(s => s is ShockingThreads));
        seamstress.GetSkill(shocking);
        PointMouseAt(new Vector3(5f, 0f, 0f));

        // No thread near her: the cast does nothing and spends no cooldown.
        skills.OnSkill1(Press());
        Assert.False(skills.GetSkillByID(shocking.skillID).IsInCooldown());

        seamstress.transform.position = Vector3.zero;
        seamstress.OnDash(Press());
        Frames(20);
        seamstress.transform.position = new Vector3(3f, 0f, 0f);
        Frames(2);
        Enemy enemy = stage.SpawnEnemy(new Vector3(1.5f, 0f, 0f)); // on her thread
        skills.FinishSkillAnimation();
        skills.OnSkill1(Press());
        Frames(5);

        AssertNoScriptExceptions();
        ConnectingThread thread = Assert.Single(seamstress.currentConnectingThreads);
        Assert.True(thread.animator.GetCurrentAnimatorStateInfo(0).IsName("Shock"));
        Assert.Equal(100 - shocking.skillDamage, Health(enemy));
        Assert.True(skills.GetSkillByID(shocking.skillID).IsInCooldown());
    }

    [Fact]
    public void HerSewingJourneyAtALowFrameRateStillEndsAtTheNeedle()
    {
        StageScene stage = EnterRun();
        Seamstress seamstress = (Seamstress)stage.Player;
        seamstress.transform.position = Vector3.zero;
        PointMouseAt(new Vector3(5f, 0f, 0f));
        seamstress.OnDash(Press());
        Frames(30);
        GroundNeedle needle = Assert.Single(Object.FindObjectsOfType<GroundNeedle>());
        seamstress.transform.position = new Vector3(-1.5f, 0f, 0f);
        Frames(2);

        // At 20 frames a second she moves two or three physics steps (0.1 each) between two frames.
        PointMouseAt(needle.transform.position);
        seamstress.OnSpecialSkill(Press());
        Frames(40, 0.05f);

        AssertNoScriptExceptions();
        Assert.Empty(Object.FindObjectsOfType<SewingJourneyHook>());
        Assert.False(stage.Part<CharacterStatus>().isImmobilized);
        Assert.True(Vector3.Distance(seamstress.transform.position, needle.transform.position) < 0.3f);
    }
}
