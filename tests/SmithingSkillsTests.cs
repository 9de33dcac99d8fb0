// A smithing skill learned at the Forge (the village's smithing menu saving the hero's
// weapon tree) acts on the hero's weapon in the next run. The weapons' WeaponSkillLists and their WeaponSkill assets
// ship in src/Resources (SmithingSystem/<Class>); the run loads them through the hero prefab as the game does.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HeroScene;
using static VillageSystemsScene;

public class SmithingSkillsTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>The run that character selection starts: the hero chosen, the stage scene loaded (built as its scene
    /// file holds it) and its first frames run, StageManager spawning the hero.</summary>
    static StageScene EnterRun(CharacterClass hero)
    {
        StageScene stage = null;
        StageScene.Choose(hero);
        SceneManager.BuildScene = name => { stage = StageScene.Build(waveEnemies: 1, spawnInterval: 1000f); StartingScreenScene.Activate(); };
        SceneManager.LoadScene(StageScene.StageName);
        Frames(2);
        Assert.NotNull(stage.Player);
        AssertNoScriptExceptions();
        return stage;
    }

    [Fact]
    public void ASkillLearnedAtTheForgeWidensTheChefsKnifeSwipeInTheNextRun()
    {
        // The Forge at level 20 unlocks the smithing system; the Chef's tree holds his knife's Improved Weapon Range.
        WeaponSkill range = Resources.Load<WeaponSkill>("SmithingSystem/Chef/ImprovedWeaponRange");
        VillageScene village = Enter(BuildingNames.Forge, 20);
        Save.SaveMaterialInfo(0, 5);
        Forge forge = village.AddBuilding<Forge>(BuildingNames.Forge);
        SmithingSystemSubMenu menu = forge.smithingSystemSubMenu =
            ImprovingMenu<SmithingSystemSubMenu, SmithingSystemSlot, SmithingSkillTreeManager, WeaponSkillTreeNode>(
                village, CharacterClass.Chef, 3, Cost(village, (0, 5)), new Skill(range.skillID, range.maxLevel));
        ((WeaponSkillTreeNode)menu.improvementSlots[0].skillTree.nodes[0]).weaponSkill = range; // the scene's node holds the asset
        Open(village);

        OpenSubMenu(village);
        Select(village); // the weapon's level-up panel
        Select(village); // a weapon level: one skill point
        Back(village);
        RightBumper(village);
        Select(village); // Improved Weapon Range, level 1
        Back(village);
        Back(village); // closes the menu, saving the tree
        Assert.True(Save.IsSmithingSystemUnlocked());
        Assert.Equal(1, Save.LoadSmithingSystemSkills(CharacterClass.Chef)[range.skillID]);

        // The next run starts, and the knife's swipe is 1.1 times its size.
        StageScene stage = EnterRun(CharacterClass.Chef);
        PointMouseAt(stage.Player.transform.position + new Vector3(3f, 0f, 0f));
        stage.Part<CharacterAttack>().OnAttack(Press());
        Frames(1);
        ChefKnifeSwipe swipe = Object.FindObjectOfType<ChefKnifeSwipe>();
        Assert.NotNull(swipe);
        Assert.Equal(1.1f, swipe.transform.localScale.x, 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheFarmersCanSkillActsFromTheStartAndACropSkillWhenTheCropIsHarvested()
    {
        // Learned at the Forge: Abundant Water (level 2) on his watering can, More Corn (level 1) on the corn gun.
        WeaponSkill water = Resources.Load<WeaponSkill>("SmithingSystem/Farmer/AbundantWater");
        WeaponSkill corn = Resources.Load<WeaponSkill>("SmithingSystem/Farmer/MoreCorn");
        StartingScreenScene.BuildPersistentManagers();
        Save.UnlockSmithingSystem();
        var learned = new SerializableDictionary<int, int>();
        learned[water.skillID] = 2;
        learned[corn.skillID] = 1;
        Save.SetSmithingSystemSkills(CharacterClass.Farmer, learned);

        // The can's skill comes with the hero: its burst does 10 + 20 %.
        StageScene.Choose(CharacterClass.Farmer);
        StageScene stage = StageScene.Enter(waveEnemies: 1, spawnInterval: 1000f);
        Farmer farmer = Assert.IsType<Farmer>(stage.Player);
        Assert.Equal(12, stage.ui.specialAttackIndicator.skillDamage);

        // The corn gun's skill comes with the harvested gun: 30 shots and 5 more.
        farmer.GetSkill(Object.Instantiate(stage.Part<CharacterSkillManager>().characterSkills.OfType<CorntlingGun>().Single()));
        StageScene.WalkTo(farmer, Vector3.zero);
        PointMouseAt(new Vector3(10f, 0f, 0f));
        stage.Part<CharacterSkillManager>().OnSkill1(Press()); // the corn seed, watered to a grown crop by three swipes of the can
        Seed seed = Object.FindObjectOfType<Seed>();
        for (int i = 0; i < 3; i++)
        {
            farmer.OnSpecialSkill(Press());
            Frames(2);
            KitCraftScene.AnimationEvent(Object.FindObjectOfType<WateringCanWaterBurst>(), "DestroyObject");
            Frames(1);
        }
        StageScene.WalkTo(farmer, seed.transform.position);
        CorntlingGunWeapon gun = Assert.IsType<CorntlingGunWeapon>(farmer.GetComponent<FarmerCharacterAttack>().currentWeapon);
        Assert.Equal(35, gun.weaponUses);
        AssertNoScriptExceptions();
    }
}
