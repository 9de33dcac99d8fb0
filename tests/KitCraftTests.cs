// Job 46: the craft heroes' kits (Farmer, Blacksmith, Alchemist), each through the game's own classes, with the
// hero's stage-stats manager counting what the kit did.
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitCraftTests : GameTest
{
    [Fact]
    public void FarmerPlantsWatersAndHarvestsACropThatBecomesHisWeapon()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Farmer);
        Farmer farmer = Assert.IsType<Farmer>(stage.Player);
        var attack = farmer.GetComponent<FarmerCharacterAttack>();
        var skills = farmer.GetComponent<CharacterSkillManager>();
        ((WateringCan)skills.GetSpecialSkill()).waterSwipePrefab = KitCraftScene.WaterSwipePrefab();
        farmer.GetSkill(KitCraftScene.Carrodrill(weaponUses: 6));
        Assert.Null(attack.currentWeapon);

        skills.OnSkill1(Press()); // plants the seed at the firing point
        Seed seed = Object.FindObjectOfType<Seed>();
        Assert.NotNull(seed);
        farmer.transform.position = new Vector3(-3f, 0f, 0f); // steps back: the harvesting radius leaves the seed
        Frames(2);
        for (int i = 0; i < 3; i++)
        {
            farmer.transform.position = seed.transform.position - new Vector3(0.5f, 0f, 0f);
            farmer.OnSpecialSkill(Press()); // the watering can's swipe lands on the seed
            Frames(2);
        }
        Assert.True(seed.IsCropFullyGrown());
        StageScene.WalkTo(farmer, seed.transform.position);
        Frames(1);

        AssertNoScriptExceptions();
        CropWeapon crop = Assert.IsType<CropWeapon>(attack.currentWeapon);
        Assert.Equal(6, crop.weaponUses);
        Assert.Equal(new[] { crop }, attack.currentCollectedWeapons);
        Assert.Null(Object.FindObjectOfType<Seed>());
        var stats = Assert.IsType<FarmerStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((1, 1), (stats.cropsPlanted, stats.cropsHarvested));
    }
}
