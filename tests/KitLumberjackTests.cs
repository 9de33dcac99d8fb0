// The Lumberjack's kit: a run entered as the game enters it (the hero spawned by StageManager
// from Characters/Lumberjack with his shipped kit), his special Water Slide, Stump Smash and a second skill taken
// at level-up from his shipped skill pool acting on his trees and on enemies, and his death opening the fail screen.
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitLumberjackTests : GameTest
{
    const int StumpSmashID = 10, ChoppingWhirlwindID = 11, DynamicDuoID = 15, StakeLanceID = 16;

    static Lumberjack Enter(out StageScene stage)
    {
        stage = EnterRunFromSelection(CharacterClass.Lumberjack, spawnInterval: 1000f);
        stage.Player.currentStats.critChance = 0f; // hits land at their plain damage
        return Assert.IsType<Lumberjack>(stage.Player);
    }

    /// <summary>
    /// A wave enemy placed at a spot by the wave manager: a Maligoo prefab tagged "Enemy", as the game's enemy
    /// prefabs are; it stands still. It lives one frame later.
    /// </summary>
    static Enemy EnemyAt(StageScene stage, Vector3 spot)
    {
        GameObject prefab = StageScene.MakeEnemyPrefab("Target", 100, false);
        prefab.tag = "Enemy";
        prefab.GetComponent<Maligoo>().enemyBaseStats.movingSpeed = 0f;
        stage.waves.SpawnNewEnemyAtLocation(prefab, spot);
        Frames(1);
        return Object.FindObjectsOfType<Maligoo>().OrderBy(e => Vector3.Distance(e.transform.position, spot)).First();
    }

    /// <summary>His spawner's standing trees, the first moved to each given spot and the rest far off.</summary>
    static LumberjackTree[] TreesAt(params Vector3[] spots)
    {
        LumberjackTree[] trees = Object.FindObjectsOfType<LumberjackTree>();
        for (int i = 0; i < trees.Length; i++)
            trees[i].transform.position = i < spots.Length ? spots[i] : new Vector3(-20f, 20f + i, 0f);
        return trees.Take(spots.Length).ToArray();
    }

    static bool Fell(LumberjackTree tree) => tree.animator.GetCurrentAnimatorStateInfo(0).IsName("Fall");

    /// <summary>
    /// Levels up until the offers (drawn from his skill pool) have given each wanted skill: a wanted offer is taken,
    /// else a passive one (no slot used), else the first. Each offer is reached with the stick and taken with select.
    /// </summary>
    static void TakeAtLevelUps(StageScene stage, LevelUpUIManager panel, params int[] wanted)
    {
        Character hero = stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        for (int level = 0; level < 20 && !wanted.All(skills.CheckIfSkillIsAlreadyObtained); level++)
        {
            hero.IncreaseExperience(0, true);
            Frames(2);
            FinishLevelUpClip(hero);
            Frames(1);
            panel.FinishShowing();
            CharacterSkill[] offers = panel.chosenSkillsHolders.Select(h => h.GetSkillInfo()).ToArray();
            int pick = System.Array.FindIndex(offers, s => wanted.Contains(s.skillID) && !skills.CheckIfSkillIsAlreadyObtained(s.skillID));
            if (pick < 0) pick = System.Math.Max(0, System.Array.FindIndex(offers, s => s.skillType == SkillType.Passive));
            for (int i = 0; i < pick; i++)
            {
                hero.OnNavigateUI(MapScene.Stick(1f, 0f));
                hero.OnNavigateUI(MapScene.Stick(0f, 0f));
            }
            hero.OnSelectUI(Press());
            panel.FinishHiding();
            Frames(2);
        }
        Assert.All(wanted, id => Assert.True(skills.CheckIfSkillIsAlreadyObtained(id)));
    }

    /// <summary>A skill of his pool taken as the level-up screen gives it (a copy of the pool's entry).</summary>
    static void Take(StageScene stage, int skillID)
    {
        var skills = stage.Part<CharacterSkillManager>();
        stage.Player.GetSkill(Object.Instantiate(skills.characterSkills.Single(s => s.skillID == skillID)));
    }

    /// <summary>The active slot that holds the skill (0 is pressed with OnSkill1, 4 with OnSkill5).</summary>
    static int SlotOf(StageScene stage, int skillID) =>
        stage.Part<CharacterSkillManager>().GetActiveSkills().FindIndex(s => s != null && s.skillID == skillID);

    static void PressSkill(CharacterSkillManager skills, int slot, bool press)
    {
        var context = press ? Press() : Release();
        switch (slot)
        {
            case 0: skills.OnSkill1(context); break;
            case 1: skills.OnSkill2(context); break;
            case 2: skills.OnSkill3(context); break;
            case 3: skills.OnSkill4(context); break;
            default: skills.OnSkill5(context); break;
        }
    }

    [Fact]
    public void WaterSlideSendsTheHatchetThroughAnEnemyToThePointerWhereItBursts()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        TreesAt();
        Hatchet hatchet = lumberjack.GetHatchet();
        hatchet.transform.position = Vector3.zero;
        Enemy enemy = EnemyAt(stage, new Vector3(1.5f, 0f, 0f));
        Vector3 spot = new Vector3(3f, 0f, 0f);

        PointMouseAt(spot);
        lumberjack.OnSpecialSkill(Press());
        Assert.NotNull(GameObject.Find("WaterSlideIndicator(Clone)"));
        Assert.False(hatchet.CanUseSkill(true)); // sliding
        Frames(120); // 3 units at slide speed 2

        AssertNoScriptExceptions();
        Assert.True(Vector3.Distance(hatchet.transform.position, spot) < 0.1f);
        Assert.Equal(90, Health(enemy)); // the slide's 10
        Assert.Null(GameObject.Find("WaterSlideIndicator(Clone)"));
        WaterPillar burst = Object.FindObjectsOfType<WaterPillar>().Single();
        Assert.Equal(30, burst.skillDamageCollider.damage); // three times the slide's 10
        Assert.True(lumberjack.GetComponent<CharacterSkillManager>().GetSpecialSkill().IsInCooldown());
    }

    [Fact]
    public void StumpSmashAndChoppingWhirlwindTakenAtLevelUpFellTreesAndHitEnemies()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        stage.ui.passiveSkillsUIManager.levelLocalizedLabel = panel.levelString;
        TakeAtLevelUps(stage, panel, StumpSmashID, ChoppingWhirlwindID);
        var skills = stage.Part<CharacterSkillManager>();
        Vector3 landing = new Vector3(2f, 0f, 0f), spinSpot = new Vector3(-4f, 0f, 0f);
        LumberjackTree[] trees = TreesAt(landing + new Vector3(0.3f, 0.3f, 0f), spinSpot + new Vector3(0.5f, 0f, 0f));
        lumberjack.GetHatchet().transform.position = new Vector3(0f, 5f, 0f);

        // Stump Smash: held to full charge, released toward the pointer; the jump's animation events land him.
        PointMouseAt(landing);
        int slot = SlotOf(stage, StumpSmashID);
        PressSkill(skills, slot, true);
        Frames(90);
        Enemy smashed = EnemyAt(stage, landing + new Vector3(0f, -0.4f, 0f));
        PressSkill(skills, slot, false);
        BossScene.AnimationEvent(lumberjack, "StartJumpMovement");
        Frames(30);
        BossScene.AnimationEvent(lumberjack, "JumpAttackImpact");
        Frames(10);
        BossScene.AnimationEvent(lumberjack, "FinishJump");

        AssertNoScriptExceptions();
        Assert.True(Vector3.Distance(lumberjack.transform.position, landing) < 0.2f);
        Assert.True(Fell(trees[0]));
        Assert.Equal(50, 100 - Health(smashed)); // five times 10 at full charge
        int lumber = lumberjack.GetAmountOfLumber();
        Assert.True(lumber > 0);

        // Chopping Whirlwind: charged and released, then he walks into the tree and the enemy while spinning.
        Frames(60);
        slot = SlotOf(stage, ChoppingWhirlwindID);
        PressSkill(skills, slot, true);
        Frames(90);
        PressSkill(skills, slot, false);
        Enemy spun = EnemyAt(stage, spinSpot + new Vector3(-0.5f, 0f, 0f));
        lumberjack.transform.position = spinSpot;
        Frames(5);

        AssertNoScriptExceptions();
        Assert.True(Fell(trees[1]));
        Assert.Equal(25, 100 - Health(spun)); // five times 5 at full charge
        Assert.Equal(2 * lumber, lumberjack.GetAmountOfLumber());
        var stats = Assert.IsType<LumberjackStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((2, 2 * lumber), (stats.treesCut, stats.lumberCollected));
    }

    [Fact]
    public void HisDeathWithTheHatchetOutOpensTheFailScreen()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        Hatchet hatchet = lumberjack.GetHatchet();

        lumberjack.DoDamageToCharacter(99, lumberjack.transform.position + Vector3.left);
        Assert.True(hatchet.animator.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Assert.False(hatchet.magnetRadius.activeSelf);
        Frames(80); // the death animation's 1.2 s

        AssertNoScriptExceptions();
        Assert.True(stage.manager.IsCharacterDead());
        Assert.True(stage.ui.stageFailUIManager.gameObject.activeSelf);
    }

    [Fact]
    public void DynamicDuoCallsTheHatchetToHisShoulderFromWhereTheNextSlideHitsHarder()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        TreesAt();
        Hatchet hatchet = lumberjack.GetHatchet();
        hatchet.transform.position = new Vector3(-2f, 0f, 0f);
        Take(stage, DynamicDuoID);
        var skills = stage.Part<CharacterSkillManager>();

        PressSkill(skills, SlotOf(stage, DynamicDuoID), true);
        Frames(90); // 2 units back at slide speed 2
        Assert.True(lumberjack.IsHatchedAttached());
        Assert.False(hatchet.gameObject.activeSelf);
        Assert.True(lumberjack.hatchetSprite.activeSelf);

        // Out from the shoulder the slide deals 1.25 times its 10, rounded up.
        Enemy enemy = EnemyAt(stage, new Vector3(1.5f, 0f, 0f));
        PointMouseAt(new Vector3(3f, 0f, 0f));
        lumberjack.OnSpecialSkill(Press());
        Assert.False(lumberjack.IsHatchedAttached());
        Frames(120);

        AssertNoScriptExceptions();
        Assert.Equal(87, Health(enemy));
        WaterPillar burst = Object.FindObjectsOfType<WaterPillar>().Single(p => Vector3.Distance(p.transform.position, new Vector3(3f, 0f, 0f)) < 0.1f);
        Assert.Equal(39, burst.skillDamageCollider.damage); // three times the slide's 13
    }

    [Fact]
    public void StakeLanceWaitsForLumberThenSpendsItOnAStakeAtTheAimedSpot()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        TreesAt();
        Take(stage, StakeLanceID);
        var skills = stage.Part<CharacterSkillManager>();
        int slot = SlotOf(stage, StakeLanceID);
        Vector3 spot = new Vector3(2f, 0f, 0f); // its range along the aim

        // No lumber: the skill is held in its cooldown and nothing is cast.
        Frames(2);
        PointMouseAt(spot);
        PressSkill(skills, slot, true);
        Assert.Null(Object.FindObjectOfType<StakeLanceProjectile>());
        Assert.True(skills.GetActiveSkills()[slot].IsInCooldown());

        lumberjack.IncreaseLumber(1); // a felled tree
        Frames(250); // its 4 s cooldown
        Enemy enemy = EnemyAt(stage, spot);
        PointMouseAt(enemy.transform.position);
        PressSkill(skills, slot, true);
        Frames(2);

        AssertNoScriptExceptions();
        Assert.Equal(0, lumberjack.GetAmountOfLumber());
        Assert.True(Vector3.Distance(spot, Object.FindObjectOfType<StakeLanceProjectile>().transform.position) < 0.1f);
        Assert.Equal(90, Health(enemy));
    }

    [Fact]
    public void ADodgeRefusedJustAfterTheStumpSmashLandingLeavesHimHittable()
    {
        Lumberjack lumberjack = Enter(out StageScene stage);
        TreesAt();
        Take(stage, StumpSmashID);
        var skills = stage.Part<CharacterSkillManager>();
        var status = stage.Part<CharacterStatus>();
        stage.Player.currentStats.blockChance = 0f;

        // Stump Smash: held to full charge, released toward the pointer; the jump's animation events land him.
        PointMouseAt(new Vector3(2f, 0f, 0f));
        int slot = SlotOf(stage, StumpSmashID);
        PressSkill(skills, slot, true);
        Frames(90);
        PressSkill(skills, slot, false);
        BossScene.AnimationEvent(lumberjack, "StartJumpMovement");
        Frames(30);
        BossScene.AnimationEvent(lumberjack, "JumpAttackImpact");
        Frames(10);
        BossScene.AnimationEvent(lumberjack, "FinishJump");

        // Stunned within the half second after landing, he presses dodge: the dodge is refused.
        lumberjack.ApplyStatusEffect(KitBranchScene.Stun);
        lumberjack.OnDash(Press());
        Assert.False(status.isDashing);
        Frames(90); // the stun's 1 s

        AssertNoScriptExceptions();
        Assert.False(status.isStunned);
        Assert.False(status.isInvulnerable);
        int health = lumberjack.GetCurrentHealth();
        lumberjack.DoDamageToCharacter(1, lumberjack.transform.position + Vector3.left);
        Assert.Equal(health - 1, lumberjack.GetCurrentHealth());
    }
}
