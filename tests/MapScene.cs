// Scene builders for the map screens: the parts every map menu has, and an area map (stage
// selection) scene, built from the game's own classes with the field values the scene file would hold.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

public static class MapScene
{
    /// <summary>
    /// Also the prefix of every stage's scene name ("Grasslands_" + stage name) and the name given
    /// to the active scene in BuildMap; tests compare against values such as "Grasslands_2".
    /// </summary>
    public const string AreaName = "Grasslands";
    /// <summary>
    /// The area index that tests pass as the first argument to SaveStageState and LoadStageState.
    /// </summary>
    public const int AreaIndex = 1;

    /// <summary>
    /// A context in the Performed phase carrying value, the shape the menu handlers receive from
    /// the input system; button presses pass no value and get null.
    /// </summary>
    public static InputAction.CallbackContext Performed(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);
    /// <summary>
    /// Stick(1, 0) is a push to the right, which the tests use to move the selection one stage
    /// forward.
    /// </summary>
    public static InputAction.CallbackContext Stick(float x, float y) => Performed(new Vector2(x, y));

    /// <summary>
    /// Every text here points into the "UI" table; only the key changes.
    /// </summary>
    public static LocalizedString Text(string key) => new LocalizedString("UI", key);

    /// <summary>Scenes loaded from here get only the camera and canvas every menu scene has.</summary>
    public static void BuildLoadedScenesBare()
    {
        // Replaces how every later scene load is built, whatever its name: only camera and canvas
        // are made and then activated. This lasts until something assigns BuildScene again.
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
    }

    /// <summary>Plays the fade out to its end, as the animator would, and lets the scene load.</summary>
    public static void FinishFade(SceneTransitionManager transition)
    {
        // One frame lets the fade begin, FinishedTransition stands in for the animator reaching
        // the fade's end, and the two frames after let the requested scene load and become active
        // before the test reads ActiveScene.
        EngineLoop.Step(1f / 60f);
        transition.FinishedTransition();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
    }

    public static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>The parts each map menu joins: input, prompts, cursor, sounds, fade, notices and the material strip.</summary>
    public class MenuParts
    {
        public GameObject canvas;
        public GameObject managerObject;
        public PlayerInput playerInput;
        public UIButtonManager buttonManager;
        public CrosshairUI crosshair;
        public SoundEffectsManager sounds;
        public SceneTransitionManager transition;
        public NotificationPanel notificationPanel;
        public VillageEventNotification villageNotice;
        public MaterialHolderUI materialHolder;
        public GameObject selector;
        public TextMeshProUGUI nameText;
    }

    /// <summary>
    /// Builds the shared menu parts on one canvas and wires them all to one SoundEffectsManager.
    /// The manager object carries PlayerInput, sounds and buttons, and the caller adds its own
    /// manager component to it, as BuildMap does with StageSelectionManager.
    /// </summary>
    public static MenuParts BuildMenuParts(string managerName)
    {
        var parts = new MenuParts();
        parts.canvas = StartingScreenScene.BuildCameraAndCanvas();
        parts.managerObject = StartingScreenScene.Make(managerName, typeof(PlayerInput), typeof(SoundEffectsManager), typeof(UIButtonManager));
        parts.playerInput = parts.managerObject.GetComponent<PlayerInput>();
        // Gives PlayerInput the shared test action asset and the keyboard and mouse scheme, so
        // menu handlers see that device setup.
        parts.playerInput.actions = StartingScreenScene.MakeActions();
        parts.playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        parts.sounds = parts.managerObject.GetComponent<SoundEffectsManager>();
        parts.buttonManager = parts.managerObject.GetComponent<UIButtonManager>();
        // The button manager starts with an empty list; map menus register no buttons of their own
        // here.
        parts.buttonManager.buttons = new List<UIButton>();
        parts.transition = StartingScreenScene.BuildTransition(parts.canvas);

        GameObject cursor = StartingScreenScene.Child(parts.canvas, "Crosshair", typeof(CrosshairUI));
        parts.crosshair = cursor.GetComponent<CrosshairUI>();
        // The crosshair moves the transform of an Image child, not its own.
        parts.crosshair.cursorVisual = StartingScreenScene.Child(cursor, "CursorVisual", typeof(Image)).transform;

        GameObject notice = StartingScreenScene.Child(parts.canvas, "NotificationPanel", typeof(Animator), typeof(NotificationPanel));
        parts.notificationPanel = notice.GetComponent<NotificationPanel>();
        parts.notificationPanel.animator = notice.GetComponent<Animator>();
        // The notification panel and the village notice share the same sounds instance as the rest
        // of the menu.
        parts.notificationPanel.soundEffectsManager = parts.sounds;
        parts.notificationPanel.notificationText = StartingScreenScene.Child(notice, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

        GameObject village = StartingScreenScene.Child(parts.canvas, "VillageEventNotification", typeof(Animator), typeof(VillageEventNotification));
        parts.villageNotice = village.GetComponent<VillageEventNotification>();
        parts.villageNotice.animator = village.GetComponent<Animator>();
        parts.villageNotice.soundEffectsManager = parts.sounds;
        parts.villageNotice.eventImage = StartingScreenScene.Child(village, "EventImage", typeof(Image)).GetComponent<Image>();
        // Blank sprites stand where the event images would be assigned.
        parts.villageNotice.newCharacterImage = new Sprite();
        parts.villageNotice.merchantImage = new Sprite();
        // The village notice starts inactive; VisitorNoticeOpensTheWayToTheVillage expects it to
        // be active once the map starts with extra content unlocked.
        village.SetActive(false);

        GameObject holder = StartingScreenScene.Child(parts.canvas, "MaterialHolder", typeof(RectTransform), typeof(MaterialHolderUI));
        parts.materialHolder = holder.GetComponent<MaterialHolderUI>();
        parts.materialHolder.materialHolderTransform = holder.GetComponent<RectTransform>();
        // The material strip gets exactly three image slots, named Material0 to Material2.
        for (int i = 0; i < 3; i++)
            parts.materialHolder.materialImages.Add(StartingScreenScene.Child(holder, "Material" + i, typeof(Image)).GetComponent<Image>());

        parts.selector = StartingScreenScene.Child(parts.canvas, "Selector", typeof(Image));
        parts.nameText = StartingScreenScene.Child(parts.canvas, "NameText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        return parts;
    }

    /// <summary>
    /// A new MaterialInfo asset with the given id and type and a blank sprite. BuildMap uses id 7
    /// for the chest's material, and every stage lists id 1 as its area material.
    /// </summary>
    public static MaterialInfo Material(int id, MaterialType type = MaterialType.Material)
    {
        MaterialInfo material = ScriptableObject.CreateInstance<MaterialInfo>();
        material.materialID = id;
        material.materialType = type;
        material.materialUIImage = new Sprite();
        return material;
    }

    /// <summary>A dotted path of two pills leading to a map node.</summary>
    public static PathManager Path(string name, SoundEffectsManager sounds)
    {
        GameObject go = StartingScreenScene.Make(name, typeof(PathManager));
        PathManager path = go.GetComponent<PathManager>();
        path.soundEffectsManager = sounds;
        // Each of the two pills has its own Animator wired to its PathPill, and they are added to
        // the path in order.
        for (int i = 0; i < 2; i++)
        {
            GameObject pill = StartingScreenScene.Child(go, "Pill" + i, typeof(Animator), typeof(PathPill));
            pill.GetComponent<PathPill>().animator = pill.GetComponent<Animator>();
            path.pathPills.Add(pill.GetComponent<PathPill>());
        }
        return path;
    }

    /// <summary>An area map scene: stages as laid out below, their paths, the chest panel and the buff icons.</summary>
    public class Map
    {
        public StageSelectionManager manager;
        public MenuParts parts;
        public ChestUIManager chest;
        public List<StageSelectionIndicator> stages = new List<StageSelectionIndicator>();
        /// <summary>
        /// Both casts depend on the order in which BuildMap adds the stages: index 2 must be a
        /// ChestStage and 3 a MimicStage, or the cast throws InvalidCastException.
        /// </summary>
        public ChestStage chestStage => (ChestStage)stages[2];
        public MimicStage mimicStage => (MimicStage)stages[3];
    }

    /// <summary>
    /// Stage layout (inspector states, which the save overrides): 0 "1" Normal Revealed, exit → 1, secret exit → 4;
    /// 1 "2" Boss Hinted; 2 hidden chest (Revealed, 40 gold, 3 of material 7); 3 mimic (Revealed); 4 "S" Secret.
    /// </summary>
    public static Map BuildMap(params StageBuff[] buffKinds)
    {
        // The active scene takes the area name before anything is built, so the map is active
        // under that name while its components are created.
        UnityEngine.SceneManagement.SceneManager.SetActiveSceneName(AreaName);
        var map = new Map();
        map.parts = BuildMenuParts("StageSelectionManager");
        // StageSelectionManager is added to the shared manager object, and every part built by
        // BuildMenuParts is then assigned to it by hand.
        StageSelectionManager manager = map.parts.managerObject.AddComponent<StageSelectionManager>();
        map.manager = manager;
        manager.playerInput = map.parts.playerInput;
        manager.soundEffectsManager = map.parts.sounds;
        manager.buttonManager = map.parts.buttonManager;
        manager.crosshairCursor = map.parts.crosshair;
        manager.sceneTransitionManager = map.parts.transition;
        manager.notificationPanel = map.parts.notificationPanel;
        manager.villageEventNotificationPanel = map.parts.villageNotice;
        manager.materialHolder = map.parts.materialHolder;
        manager.selector = map.parts.selector;
        manager.stageNameText = map.parts.nameText;
        manager.goldBuffHolder = StartingScreenScene.Child(map.parts.canvas, "GoldBuff");
        manager.materialBuffHolder = StartingScreenScene.Child(map.parts.canvas, "MaterialBuff");
        manager.fieldBuffHolder = StartingScreenScene.Child(map.parts.canvas, "FieldBuff");
        // With no kinds given, all three buffs can be rolled; each given kind becomes one
        // StageBuffInfo with only its type set. BuildMap(StageBuff.Material) therefore offers only
        // Material, which CompletedStagesRollBuffsThatLastUntilTheNextRun relies on.
        if (buffKinds.Length == 0) buffKinds = new[] { StageBuff.Gold, StageBuff.Material, StageBuff.Field };
        foreach (StageBuff kind in buffKinds) manager.stageBuffSpawnChances.Add(new StageBuffInfo { buffType = kind });
        manager.commingSoonNotification = Text("ComingSoon");
        manager.merchantEventNotification = Text("MerchantVisiting");
        manager.shipEventNotification = Text("ShipVisiting");
        manager.multipleEventsNotification = Text("MultipleVisitors");
        manager.specialEventNotification = Text("SpecialEvent");
        manager.stageNameLocalizedString = Text("Stage");

        GameObject chestObject = StartingScreenScene.Child(map.parts.canvas, "ChestUI", typeof(Animator), typeof(ChestUIManager));
        ChestUIManager chest = chestObject.GetComponent<ChestUIManager>();
        map.chest = chest;
        chest.animator = chestObject.GetComponent<Animator>();
        // The chest panel is set up as the overworld chest and linked back to the manager, which
        // also holds it as chestManager.
        chest.isOverworldChest = true;
        chest.stageSelectionManager = manager;
        chest.goldText = StartingScreenScene.Child(chestObject, "Gold", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        chest.goldParticle = StartingScreenScene.Child(chestObject, "GoldParticle");
        chest.newRecipeText = StartingScreenScene.Child(chestObject, "NewRecipe");
        chest.newSculptureDesign = StartingScreenScene.Child(chestObject, "NewDesign");
        // Two chest material slots, each with an image and an amount text.
        for (int i = 0; i < 2; i++)
        {
            GameObject slot = StartingScreenScene.Child(chestObject, "Material" + i, typeof(ChestMaterialHolder));
            ChestMaterialHolder holder = slot.GetComponent<ChestMaterialHolder>();
            holder.materialImage = StartingScreenScene.Child(slot, "Image", typeof(Image)).GetComponent<Image>();
            holder.materialAmount = StartingScreenScene.Child(slot, "Amount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            chest.materialHolders.Add(holder);
        }
        // The chest panel starts inactive; the chest and mimic tests check that selecting their
        // stage turns it on.
        chestObject.SetActive(false);
        manager.chestManager = chest;

        // The order of these five adds fixes the stage indexes 0 to 4 used by the tests and their
        // save calls; the hidden chest at index 2, for example, is the one saved with
        // SaveStageState(area, 2, …).
        map.stages.Add(Stage(map, "1", StageType.Normal, StageState.Revealed, typeof(StageSelectionIndicator)));
        map.stages.Add(Stage(map, "2", StageType.Boss, StageState.Hinted, typeof(StageSelectionIndicator)));
        map.stages.Add(Stage(map, "Chest", StageType.Chest, StageState.Revealed, typeof(ChestStage)));
        map.stages.Add(Stage(map, "Mimic", StageType.Mimic, StageState.Revealed, typeof(MimicStage)));
        map.stages.Add(Stage(map, "S", StageType.Normal, StageState.Secret, typeof(StageSelectionIndicator)));
        // Completing stage 0 reveals stage 1, and its secret exit reveals stage 4.
        map.stages[0].stagesToRevealWhenCompleted.Add(map.stages[1]);
        map.stages[0].secretStages.Add(map.stages[4]);
        // The hidden chest holds 40 gold and 3 of material 7, the amounts
        // HiddenChestGivesItsGoldAndMaterialsOnce expects to be added.
        map.chestStage.chestGoldAmount = 40;
        map.chestStage.chestMaterials.Add(new CollectedMaterialInfo { materialInfo = Material(7), amount = 3 });
        manager.stages.AddRange(map.stages);
        // Activation comes last, after every reference is wired, so that the stages' and the
        // manager's startup finds their fields set.
        StartingScreenScene.Activate();
        return map;
    }

    /// <summary>
    /// kind must be StageSelectionIndicator or a subclass of it, or the cast on the next line
    /// fails. For name "2" this gives object "Stage 2", areaName "2" and nextSceneName
    /// "Grasslands_2"; the tests later read "Stage 2" from the name text.
    /// </summary>
    static StageSelectionIndicator Stage(Map map, string name, StageType type, StageState state, Type kind)
    {
        GameObject go = StartingScreenScene.Make("Stage " + name, typeof(SpriteRenderer), typeof(Animator), kind);
        var stage = (StageSelectionIndicator)go.GetComponent(kind);
        stage.stageSelectionManager = map.manager;
        stage.stageType = type;
        stage.state = state;
        stage.areaName = name;
        stage.nextSceneName = AreaName + "_" + name;
        stage.areaSpriteRenderer = go.GetComponent<SpriteRenderer>();
        stage.animator = go.GetComponent<Animator>();
        stage.lockedSprite = StartingScreenScene.Child(go, "Locked");
        stage.goldBuffParticle = StartingScreenScene.Child(go, "GoldParticle");
        stage.materialBuffParticle = StartingScreenScene.Child(go, "MaterialParticle");
        stage.fieldBuffParticle = StartingScreenScene.Child(go, "FieldParticle");
        // All three buff particles start off; a rolled buff is shown by turning one of them back
        // on.
        stage.goldBuffParticle.SetActive(false);
        stage.materialBuffParticle.SetActive(false);
        stage.fieldBuffParticle.SetActive(false);
        stage.areaMaterials.Add(Material(1));
        // Each stage gets a single two-pill path that uses the menu's shared sounds.
        stage.paths.Add(Path("Path to " + name, map.parts.sounds));
        return stage;
    }
}
