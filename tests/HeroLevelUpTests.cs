using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class HeroLevelUpTests : GameTest
{
    static (StageScene, LevelUpUIManager) LevelUp()
    {
        StageScene stage = Enter();
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        // The shipped pool, down to its Protection Idol (as after the other skills were taken at their max level).
        stage.Part<CharacterSkillManager>().characterSkills.RemoveAll(s => s.skillID != 10);

        // An orb worth level 2 lands ahead, as a fish skewer drops it; the hero walks over it. The game pauses for
        // the level-up effect, whose clip's end event then opens the choice and hides the effect.
        Character hero = stage.Player;
        GameObject orb = Object.Instantiate(Resources.Load<GameObject>("FoodSystem/Prefabs/ExperienceOrb"), hero.transform.position + new Vector3(2f, 0f, 0f), Quaternion.identity);
        orb.GetComponent<ExperienceCollectable>().expAmount = 10;
        Frames(70);
        stage.Part<CharacterMovement>().OnMove(Press(new Vector2(1f, 0f)));
        for (int frame = 0; frame < 120 && !hero.levelUpEffect.activeSelf; frame++) Frames(1);
        Assert.False(orb.activeSelf);
        Assert.True(stage.Part<CharacterStatus>().isLevelingUp);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Level 2", stage.ui.experienceUIManager.levelText.text);
        Assert.False(panel.gameObject.activeSelf);
        FinishLevelUpClip(hero);
        Frames(1);
        Assert.False(hero.levelUpEffect.activeSelf);
        Assert.True(panel.gameObject.activeSelf);
        panel.FinishShowing();
        return (stage, panel);
    }

    static int[] OfferedIDs(LevelUpUIManager panel) => panel.chosenSkillsHolders.Select(h => h.GetSkillInfo().skillID).ToArray();

    [Fact]
    public void LevelingUpOffersThePoolsSkillAndChoosingItFillsASlotAndResumes()
    {
        (StageScene stage, LevelUpUIManager panel) = LevelUp();
        Character hero = stage.Player;
        Assert.Equal("UI", hero.GetPlayerInput().currentActionMap.name);

        // The pool's one skill first, then filler rewards (gold or a heal) in the other three holders.
        Assert.Equal(10, panel.chosenSkillsHolders[0].GetSkillInfo().skillID);
        Assert.Equal("ProtectionIdol - Level 1", panel.skillNameText.text);
        Assert.All(panel.chosenSkillsHolders.Skip(1), h => Assert.Contains(h.GetSkillInfo().skillType, new[] { SkillType.GoldSkill, SkillType.InstantHealSkill }));

        hero.OnSelectUI(Press());
        Assert.False(hero.IsActiveSkillSlotEmpty(0));
        Assert.Equal(10, stage.ui.skillIndicators[0].GetSkillID());

        panel.FinishHiding();
        Frames(2);
        Assert.False(stage.Part<CharacterStatus>().isLevelingUp);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Player", hero.GetPlayerInput().currentActionMap.name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TownHallRemoveTakesASkillOutOfThePoolAndRerollDrawsNewOffers()
    {
        StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.UnlockRerollSystem();
        SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        SaveStateManager.instance.UnlockRemoveSystem();
        SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        (StageScene stage, LevelUpUIManager panel) = LevelUp();
        Character hero = stage.Player;
        Assert.True(panel.rerollButton.activeSelf);
        Assert.True(panel.removeButton.activeSelf);

        // Remove (right page key), then select: the offer is struck out and leaves the hero's pool.
        hero.OnTurnPageRightUI(Press());
        hero.OnSelectUI(Press());
        Assert.True(panel.chosenSkillsHolders[0].isRemoved);
        Assert.DoesNotContain(stage.Part<CharacterSkillManager>().characterSkills, s => s.skillID == 10);
        Assert.Equal("0", panel.removeAmountText.text);
        hero.OnSelectUI(Press());
        Assert.True(stage.Part<CharacterStatus>().isLevelingUp);

        // Reroll (left page key): four new offers, all fillers now that the pool is empty; no rerolls left.
        hero.OnTurnPageLeftUI(Press());
        Assert.DoesNotContain(10, OfferedIDs(panel));
        Assert.False(panel.chosenSkillsHolders[0].isRemoved);
        Assert.Equal("0", panel.rerollAmountText.text);
        hero.OnTurnPageLeftUI(Press());
        Assert.Equal("0", panel.rerollAmountText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TwoLevelsGainedDuringTheAreaBossEntranceOpenTwoChoicesOneAfterTheOtherWhenItEnds()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, BossScene.MaleaglePrefab(health: 50));
        BossScene.Enter();
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        Character hero = stage.Player;

        // The last wave enemy falls: the boss's entrance holds the hero still.
        Frames(40);
        Enemy waveEnemy = Object.FindObjectsOfType<Maligoo>().Single(e => !e.IsEnemyDead());
        waveEnemy.DoDamageToEnemy(100, 0f, waveEnemy.transform.position, false, null, false);
        Frames(70);
        Assert.True(stage.Part<CharacterStatus>().isInEvent);

        // Meanwhile an orb worth two levels lands at the hero's feet and is picked up; both level ups wait.
        GameObject orb = Object.Instantiate(Resources.Load<GameObject>("FoodSystem/Prefabs/ExperienceOrb"), hero.transform.position, Quaternion.identity);
        orb.GetComponent<ExperienceCollectable>().expAmount = 30;
        Frames(90);
        Assert.False(orb.activeSelf);
        Assert.Equal("Level 3", stage.ui.experienceUIManager.levelText.text);
        Assert.False(hero.levelUpEffect.activeSelf);

        // The entrance ends: the level-up effect plays, and its clip's end event opens the first choice.
        for (int frame = 0; frame < 600 && !hero.levelUpEffect.activeSelf; frame++) Frames(1);
        Assert.False(stage.Part<CharacterStatus>().isInEvent);
        Assert.Equal(0f, Time.timeScale);
        FinishLevelUpClip(hero);
        Frames(1);
        Assert.True(panel.gameObject.activeSelf);
        panel.FinishShowing();
        hero.OnSelectUI(Press());
        panel.FinishHiding();
        Frames(2);

        // The second level's choice opens next; after its pick the game resumes.
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(stage.Part<CharacterStatus>().isLevelingUp);
        Assert.Equal(0f, Time.timeScale);
        panel.FinishShowing();
        hero.OnSelectUI(Press());
        panel.FinishHiding();
        Frames(2);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(stage.Part<CharacterStatus>().isLevelingUp);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Player", hero.GetPlayerInput().currentActionMap.name);
        AssertNoScriptExceptions();
    }
}
