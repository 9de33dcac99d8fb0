// Scene builder for AreaSelection: the area map with its areas, paths and notices.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class AreaSelectionScene
{
    /// <summary>
    /// Holds what the tests reach into after Build: the manager, the shared menu parts and the
    /// indicators in the order they were added. That order matches manager.areas, so areas[i] is
    /// the area index i that the tests pass to the save and GameplayManager calls.
    /// </summary>
    public class Areas
    {
        public AreaSelectionManager manager;
        public MapScene.MenuParts parts;
        public List<AreaSelectionIndicator> areas = new List<AreaSelectionIndicator>();
    }

    /// <summary>
    /// Areas (inspector states, which the save overrides): 0 "Village" Revealed; 1 "Grasslands" Revealed, exit → 2,
    /// secret → 3; 2 "Cavern" Hinted; 3 "Beach" Secret; 4 "Mountain" Revealed but not yet available.
    /// </summary>
    public static Areas Build()
    {
        // Set before anything is built; the tests compare MapScene.ActiveScene with
        // "AreaSelection" to see that no other scene was loaded.
        SceneManager.SetActiveSceneName("AreaSelection");
        var scene = new Areas();
        scene.parts = MapScene.BuildMenuParts("AreaSelectionManager");
        AreaSelectionManager manager = scene.parts.managerObject.AddComponent<AreaSelectionManager>();
        scene.manager = manager;
        manager.playerInput = scene.parts.playerInput;
        manager.soundEffectsManager = scene.parts.sounds;
        manager.buttonManager = scene.parts.buttonManager;
        manager.crosshairCursor = scene.parts.crosshair;
        manager.sceneTransitionManager = scene.parts.transition;
        manager.notificationPanel = scene.parts.notificationPanel;
        manager.villageEventNotificationPanel = scene.parts.villageNotice;
        manager.materialHolder = scene.parts.materialHolder;
        manager.selector = scene.parts.selector;
        manager.areaNameText = scene.parts.nameText;
        // Each text carries the string the tests expect, so the notice panel reading "ComingSoon"
        // or "SpecialEvent" shows which of these texts was used.
        manager.commingSoonNotification = MapScene.Text("ComingSoon");
        manager.merchantEventNotification = MapScene.Text("MerchantVisiting");
        manager.shipEventNotification = MapScene.Text("ShipVisiting");
        manager.multipleEventsNotification = MapScene.Text("MultipleVisitors");
        manager.specialEventNotification = MapScene.Text("SpecialEvent");

        scene.areas.Add(Area(scene, "Village", StageState.Revealed));
        // Grasslands takes MapScene.AreaName, the name the tests pass to SetChosenArea together
        // with index 1.
        scene.areas.Add(Area(scene, MapScene.AreaName, StageState.Revealed));
        scene.areas.Add(Area(scene, "Cavern", StageState.Hinted));
        scene.areas.Add(Area(scene, "Beach", StageState.Secret));
        scene.areas.Add(Area(scene, "Mountain", StageState.Revealed));
        // Cavern is what a Grasslands completion reveals and Beach its secret reveal; the tests
        // read these back as area states 2 and 3.
        scene.areas[1].areasToRevealWhenCompleted.Add(scene.areas[2]);
        scene.areas[1].secretAreas.Add(scene.areas[3]);
        scene.areas[4].isUnavailable = true;
        // Mountain's Locked child is given an Animator here; Area adds none to it.
        scene.areas[4].lockedSprite.AddComponent<Animator>();
        manager.areas.AddRange(scene.areas);
        StartingScreenScene.Activate();
        return scene;
    }

    static AreaSelectionIndicator Area(Areas scene, string name, StageState state)
    {
        // Drives the area map under xUnit. Each test builds the persistent managers, may seed
        // GameplayManager flags or saved stage and area states, then builds the AreaSelection
        // scene and steps frames. It then calls the manager's input handlers and checks the shown
        // area name, the notices, the saved states and the active scene. Start is the opening with
        // nothing seeded. Tests that expect a scene change call MapScene.BuildLoadedScenesBare
        // before the action and FinishFade after it, and every test ends by asserting that no
        // script threw.
        GameObject go = StartingScreenScene.Make("Area " + name, typeof(SpriteRenderer), typeof(Animator), typeof(AreaSelectionIndicator));
        AreaSelectionIndicator area = go.GetComponent<AreaSelectionIndicator>();
        area.areaSelectionManager = scene.manager;
        area.areaName = name;
        // The localized name and nextSceneName repeat the area's name, so nameText and the loaded
        // scene can both be checked against it.
        area.localizedAreaName = MapScene.Text(name);
        area.nextSceneName = name;
        area.state = state;
        area.areaSpriteRenderer = go.GetComponent<SpriteRenderer>();
        area.animator = go.GetComponent<Animator>();
        area.normalSprite = new Sprite();
        area.selectedSprite = new Sprite();
        area.lockedSprite = StartingScreenScene.Child(go, "Locked");
        // Every lock starts hidden; the unavailable-area test expects Mountain's lock to be
        // showing after two frames.
        area.lockedSprite.SetActive(false);
        // Each area has one material, so selecting one shows the first material image and leaves
        // the second hidden.
        area.areaMaterials.Add(MapScene.Material(1));
        area.paths.Add(MapScene.Path("Path to " + name, scene.parts.sounds));
        return area;
    }
}
