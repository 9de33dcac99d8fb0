using UnityEngine;
using Xunit;

// The laboratory: concoct a discovered elixir, equip it, and the choice is saved on close.
public class VillageLabTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void LaboratoryConcoctsAnElixirFromMaterialsThenEquipsAndSavesIt()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SaveBuildingLevel(BuildingNames.Laboratory, 2); // replayed: elixir system, elixirs 0-2 discovered
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        Save.SetTutorialStatus(TutorialTypes.ElixirSystem, true);
        Save.SaveMaterialInfo(3, 5);
        VillageScene village = VillageScene.Create();
        VillageMenus.AddTooltips(village);
        Laboratory lab = village.AddBuilding<Laboratory>(BuildingNames.Laboratory);
        lab.selectorBox = lab.gameObject.AddComponent<BoxCollider2D>();
        lab.elixirSystemSubMenu = VillageMenus.BuildElixirMenu(village); // elixir 0 costs 2 of material 3
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        Assert.Same(lab.elixirSystemSubMenu, lab.buildingSubMenu);

        // The first elixir is still locked: Select asks to brew first; the right trigger concocts it.
        VillageMenus.OpenSubMenu(village, 0);
        Assert.True(lab.elixirSystemSubMenu.isNewElixirMenuActive);
        VillageMenus.Select(village);
        Assert.Equal("BrewFirst", village.ui.notificationPanel.notificationText.text);
        Assert.False(Save.IsElixirUnlocked(0));
        VillageMenus.RightTrigger(village);
        Assert.True(Save.IsElixirUnlocked(0));
        Assert.Equal(3, Save.LoadMaterialAmount(3));

        // Select now equips it in the one unlocked slot; going back closes the menu and saves the slots.
        VillageMenus.Select(village);
        Assert.Equal(-1, Save.LoadSelectedElixirs()[0]);
        VillageMenus.Back(village);
        Assert.Equal(0, Save.LoadSelectedElixirs()[0]);
        AssertNoScriptExceptions();
    }
}
