// In a run: the clothing skills bought in the village's weaving menu (saved per class in the Weaving* fields)
// are handed to the hero in the stage by the ClothingSkillManager of his shipped prefab and act there.
using UnityEngine;
using Xunit;
using static HeroScene;

public class WeavingSkillsTests : GameTest
{
    const int CookingOnTheGoID = 4, CookingRetreatID = 5;

    /// <summary>Unlocks the weaving system and saves the hero's tree as the weaving menu saves it on close.</summary>
    static void SaveClothingSkills(CharacterClass hero, SerializableDictionary<int, int> skills)
    {
        if (GameplayManager.instance == null) StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.UnlockWeavingSystem();
        SaveStateManager.instance.SetWeavingSystemSkills(hero, skills);
    }

    [Theory]
    [InlineData(CharacterClass.Chef)]
    [InlineData(CharacterClass.Sculptor)]
    [InlineData(CharacterClass.Seamstress)]
    [InlineData(CharacterClass.Lumberjack)]
    [InlineData(CharacterClass.Farmer)]
    [InlineData(CharacterClass.Fisherman)]
    [InlineData(CharacterClass.Blacksmith)]
    [InlineData(CharacterClass.Alchemist)]
    public void EveryClothingSkillOfTheHerosTreeIsAppliedWhenTheStageStarts(CharacterClass hero)
    {
        // The whole tree of the hero, each skill at its top level.
        ClothingSkillList tree = Resources.Load<ClothingSkillList>("WeavingSystem/" + hero + "/" + hero + "ClothingSkillList");
        var saved = new SerializableDictionary<int, int>();
        foreach (ClothingSkill skill in tree.clothingSkills) saved.Add(skill.skillID, skill.maxLevel);
        SaveClothingSkills(hero, saved);

        StageScene stage = Enter(hero: hero);
        Character character = stage.Player;
        Frames(2);

        Assert.Equal(tree.clothingSkills.Count, character.clothingSkillManager.chosenClothingSkills.Count);
        // Enduring Fabric (level 3) adds 0.15 block chance and Comfortable Attire (level 3) 3 dodge speed.
        float baseBlockChance = Resources.Load<CharacterStats>("CharacterData/" + hero + "/" + hero + "BaseStats").blockChance;
        Assert.Equal(baseBlockChance + 0.15f, character.currentStats.blockChance, 4);
        Assert.Equal(15f, stage.Part<CharacterSkillManager>().dodgeSkill.dodgeSpeed, 4);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheChefsDashLeavesHisCookingRetreatAndSwingsAKnifeThatHitsAround()
    {
        SaveClothingSkills(CharacterClass.Chef, new SerializableDictionary<int, int> { [CookingRetreatID] = 1, [CookingOnTheGoID] = 2 });
        StageScene stage = Enter(hero: CharacterClass.Chef);
        Chef chef = Assert.IsType<Chef>(stage.Player);
        Enemy enemy = stage.SpawnEnemy(chef.transform.position + new Vector3(0.3f, 0.16f, 0f), 1000);

        chef.OnDash(Press());
        Frames(2);

        Assert.NotNull(GameObject.Find("CookingRetreatObject(Clone)"));
        Assert.NotNull(Object.FindObjectOfType<SwirlingKnife>());
        Assert.True(Health(enemy) < 1000);
        AssertNoScriptExceptions();
    }
}
