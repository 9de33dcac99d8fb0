using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static HeroScene;

public class HeroSkillTests : GameTest
{
    [Fact]
    public void SkillsCastOnInputOrAutoAndTheAutoChoicesCarryToTheNextRun()
    {
        StageScene stage = Enter();
        MakeSlotsAutoToggable(stage.ui);
        Character hero = stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        var attack = stage.Part<CharacterAttack>();
        attack.currentWeapon.weaponEffect = ChiselThrust;
        hero.GetSkill(ProtectionIdolSkill);
        var stats = (SculptorStageStatsManager)StageStatsManager.instance;

        // Skill 1 places an idol, then waits out its 5 s cooldown.
        skills.OnSkill1(Press());
        Assert.Equal(1, stats.idolsPlaced);
        Assert.True(hero.Playing("Skill"));
        Frames(60);
        skills.OnSkill1(Press());
        Assert.Equal(1, stats.idolsPlaced);

        // The special skill.
        skills.FinishSkillAnimation();
        hero.OnSpecialSkill(Press());
        Assert.True(hero.Playing("Skill"));
        Assert.True(stage.Part<CharacterStatus>().isUsingSkill);

        // Slot 1 on auto (right click on its indicator): the idol comes back by itself when the cooldown ends.
        stage.ui.skillIndicators[0].ToggleAuto();
        Frames(4 * 60 + 10);
        Assert.Equal(2, stats.idolsPlaced);

        // The basic attack on auto (slot 6) thrusts with no button held; off again, it stops.
        stage.ui.basicAttackIndicator.ToggleAuto();
        Frames(2);
        Assert.Single(Object.FindObjectsOfType<ChiselDamageCollider>());
        stage.ui.basicAttackIndicator.ToggleAuto();
        Frames(60);
        Assert.Single(Object.FindObjectsOfType<ChiselDamageCollider>());

        // The special on auto too; a retry saves the auto choices for the Sculptor.
        stage.ui.specialAttackIndicator.ToggleAuto();
        StageScene next = null;
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => { next = StageScene.Build(1, 100f); MakeSlotsAutoToggable(next.ui); StartingScreenScene.Activate(); };
        stage.manager.RetryStage();
        Assert.Equal(5, stage.ui.skillIndicators.Count); // the special and basic attack are saved, not added to the slots
        Dictionary<int, bool> saved = SettingsManager.instance.LoadSkillsAutoSettings(CharacterClass.Sculptor);
        Assert.True(saved[0]);
        Assert.True(saved[5]);
        Assert.False(saved[6]);

        // The next run starts with slot 1 and the special on auto: the special goes off with no input.
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(3);
        Assert.NotNull(next);
        Assert.True(next.ui.skillIndicators[0].isAutoActivated);
        Assert.True(next.ui.specialAttackIndicator.isAutoActivated);
        Assert.True(next.Part<CharacterSkillManager>().IsSpecialSkillAuto());
        Assert.True(next.Player.Playing("Skill"));
        AssertNoScriptExceptions();
    }
}
