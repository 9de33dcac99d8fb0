// Builds a stage scene as the scene file would: StageManager with its wave manager, collectables holder,
// music, exit and end chest; the camera, the canvas and the GameplayUIManager with the UI parts it drives.
// The hero comes from Resources ("Characters/<Class>"), spawned by StageManager.Start itself.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the objects Build makes, so tests can reach them and change fields before Activate;
/// instances come only from Build.
/// </summary>
public class StageScene
{
    /// <summary>
    /// Choose hands these four values to GameplayManager, and Build makes StageName the active
    /// scene's name, so the stage sees the same area and stage the earlier screens would pick.
    /// </summary>
    public const string AreaName = "Grasslands";
    public const int AreaIndex = 1;
    public const string StageName = "Grasslands_Stage1";
    public const int StageIndex = 0;

    public StageManager manager;
    public GameplayUIManager ui;
    public WaveManager waves;
    public StageExit exit;
    public Chest endChest;
    /// <summary>The wave enemy (a prefab: an inactive template that the wave manager clones).</summary>
    public GameObject enemyPrefab;
    public GameObject bossPrefab;

    /// <summary>
    /// Reads manager.player, so it stays null until StageManager.Start spawns the hero; after Build
    /// alone it is still null, and after Enter's first frame it is set.
    /// </summary>
    public Character Player => manager.player;

    /// <summary>What the earlier screens leave in GameplayManager: area, stage (with its buff), hero, difficulty.</summary>
    public static void Choose(CharacterClass hero = CharacterClass.Sculptor, StageBuff buff = StageBuff.None,
                              DifficultySetting difficulty = DifficultySetting.Normal)
    {
        // GameplayManager.instance must already exist, so BuildPersistentManagers has to run
        // before Choose, as StageBranchScene.Enter and StageSystemsScene.EnterStage do.
        GameplayManager.instance.SetChosenArea(AreaName, AreaIndex);
        GameplayManager.instance.SetChosenStage(StageName, StageIndex, buff);
        GameplayManager.instance.SetChosenClass(hero);
        GameplayManager.instance.SetDifficultySetting(difficulty);
        GameplayManager.instance.lastScreenControlScheme = "Keyboard&Mouse";
    }

    /// <summary>
    /// The stage's objects, inactive until Activate (so a test may change fields first, as the scene holds them).
    /// One wave of <paramref name="waveEnemies"/> Maligoo every <paramref name="spawnInterval"/> s, then a last boss.
    /// </summary>
    public static StageScene Build(int waveEnemies = 2, float spawnInterval = 1f, int goldForWinning = 100)
    {
        // Set before anything is built, so every object made below belongs to a scene named after
        // the stage.
        SceneManager.SetActiveSceneName(StageName);
        var s = new StageScene();
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        // Passes true to include inactive objects, because the camera made by BuildCameraAndCanvas
        // stays inactive until Activate.
        Camera camera = UnityEngine.Object.FindObjectOfType<Camera>(true);

        GameObject cameras = StartingScreenScene.Make("Cameras", typeof(CinemachineVirtualCamera), typeof(CinemachineImpulseSource), typeof(CameraShake));
        GameObject volume = StartingScreenScene.Make("PostProcess", typeof(Volume));
        // A fresh profile holding one Vignette override, so the post-process volume the manager is
        // given carries a vignette.
        volume.GetComponent<Volume>().profile = ScriptableObject.CreateInstance<VolumeProfile>();
        volume.GetComponent<Volume>().profile.components.Add(ScriptableObject.CreateInstance<UnityEngine.Rendering.Universal.Vignette>());

        s.ui = BuildGameplayUI(canvas);

        GameObject root = StartingScreenScene.Make("StageManager", typeof(MusicManager));
        StageManager manager = s.manager = root.AddComponent<StageManager>();
        manager.sceneTransitionManager = StartingScreenScene.BuildTransition(canvas);
        manager.mainCamera = camera;
        manager.playerCamera = cameras.GetComponent<CinemachineVirtualCamera>();
        manager.postProcessVolume = volume.GetComponent<Volume>();
        manager.musicManager = root.GetComponent<MusicManager>();
        manager.collectiblesHolder = StartingScreenScene.Make("Collectibles", typeof(CollectablesManager));
        manager.initialSpawnPosition = StartingScreenScene.Child(root, "SpawnPoint").transform;
        manager.gamepadCrosshairHolder = StartingScreenScene.Child(root, "GamepadCrosshairHolder");
        // The crosshair sprite is made as a child of the crosshair holder, not of the root.
        manager.gamepadCrosshairSprite = StartingScreenScene.Child(manager.gamepadCrosshairHolder, "GamepadCrosshair");
        manager.amountOfGoldForWinning = goldForWinning;
        manager.healingCollectable = StartingScreenScene.Child(root, "HealingCollectable");
        manager.healingCollectable.SetActive(false);

        GameObject exitObject = StartingScreenScene.Make("StageExit", typeof(Animator), typeof(BoxCollider2D));
        exitObject.transform.position = new Vector3(6f, 0f, 0f);
        var exitCollider = exitObject.GetComponent<BoxCollider2D>();
        exitCollider.isTrigger = true;
        // A disabled collider raises no trigger events, so walking onto the exit does nothing
        // until the collider is enabled.
        exitCollider.enabled = false;
        s.exit = exitObject.AddComponent<StageExit>();
        s.exit.animator = exitObject.GetComponent<Animator>();
        s.exit.exitCollider = exitCollider;
        manager.stageExits.Add(s.exit);

        GameObject chest = StartingScreenScene.Child(root, "EndOfStageChest", typeof(CircleCollider2D));
        chest.GetComponent<CircleCollider2D>().isTrigger = true;
        // Inactive, so the end chest is out of play until something turns it on; the manager holds
        // it through endOfStageChest.
        chest.SetActive(false);
        s.endChest = chest.AddComponent<Chest>();
        s.endChest.chestType = ChestType.EndOfStage;
        manager.endOfStageChest = s.endChest;

        // The wave enemy has 10 health and the boss has 30; both are templates under inactive
        // holders and are cloned by the wave manager.
        s.enemyPrefab = MakeEnemyPrefab("Maligoo", 10, false);
        s.bossPrefab = MakeEnemyPrefab("MaligooBoss", 30, true);
        GameObject waveObject = StartingScreenScene.Make("WaveManager");
        s.waves = manager.waveManager = waveObject.AddComponent<WaveManager>();
        s.waves.spawnArea = new Vector2(8f, 5f);
        s.waves.stageLimits = new Vector2(30f, 30f);
        // One normal wave of waveEnemies clones; difficulty can change the count, as the Easy
        // setup test sees 2 become 1 ("Spawned: 0/1").
        s.waves.waves.Add(new WaveInfo { spawnInfo = new SpawnInfo { enemyPrefab = s.enemyPrefab, amount = waveEnemies }, timeBetweenSpawns = spawnInterval });
        // The boss wave spawns a single clone and uses the same spawnInterval as the normal wave.
        s.waves.bossWaves.Add(new WaveInfo { spawnInfo = new SpawnInfo { enemyPrefab = s.bossPrefab, amount = 1 }, timeBetweenSpawns = spawnInterval });
        return s;
    }

    /// <summary>Builds, activates (Awake now) and runs the first frame (Start: the hero spawns, waves begin).</summary>
    public static StageScene Enter(int waveEnemies = 2, float spawnInterval = 1f, int goldForWinning = 100)
    {
        // Build does not call Choose, so the caller must already have chosen the hero, buff and
        // difficulty.
        StageScene s = Build(waveEnemies, spawnInterval, goldForWinning);
        StartingScreenScene.Activate();
        // One 1/60 s step runs every Start: the hero spawns, the camera follows it and the waves
        // begin.
        EngineLoop.Step(1f / 60f);
        return s;
    }

    /// <summary>
    /// An enemy prefab: the components a wave enemy carries. Like a prefab asset it is active itself (so a clone
    /// wakes on Instantiate) but kept out of play, under an inactive holder.
    /// </summary>
    public static GameObject MakeEnemyPrefab(string name, int health, bool isBoss)
    {
        var holder = new GameObject(name + "Prefab");
        // The holder is inactive, so the child below is inactive in the hierarchy and none of its
        // components wake. A clone made by Instantiate without a parent sits at the root with the
        // child's own active flag, so the clone does wake.
        holder.SetActive(false);
        var go = new GameObject(name);
        go.transform.SetParent(holder.transform, false);
        go.layer = LayerMask.NameToLayer(isBoss ? "EnemyBoss" : "Enemy");
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<EnemyStatus>();
        go.AddComponent<EnemyMovement>();
        go.AddComponent<EnemyHealthManager>();
        // An empty drop list, so a killed clone has nothing to drop.
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        go.AddComponent<EnemyStatusEffectManager>();
        StartingScreenScene.Child(go, "HitEffects", typeof(EnemyHitEffectHandler));
        // One stats asset per prefab; clones keep a reference to this same asset, because
        // Instantiate does not copy assets referenced from outside the hierarchy.
        var stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.health = health;
        stats.movingSpeed = 1f;
        stats.isBoss = isBoss;
        Maligoo enemy = go.AddComponent<Maligoo>();
        enemy.enemyBaseStats = stats;
        enemy.isBoss = isBoss;
        enemy.damagePopUpPrefab = EnemyScene.MakeDamagePopUpPrefab();
        enemy.deathEffect = new GameObject(name + "DeathEffect");
        // The death effect object starts inactive.
        enemy.deathEffect.SetActive(false);
        return go;
    }

    /// <summary>The stage canvas part: GameplayUIManager and the panels and indicators it drives.</summary>
    static GameplayUIManager BuildGameplayUI(GameObject canvas)
    {
        GameObject go = StartingScreenScene.Make("GameplayUI", typeof(SoundEffectsManager), typeof(UIButtonManager), typeof(DynamicInputManager));
        // Passes false so the UI keeps its local layout under the canvas instead of keeping its
        // world position.
        go.transform.SetParent(canvas.transform, false);
        GameplayUIManager ui = go.AddComponent<GameplayUIManager>();
        ui.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        ui.buttonManager = go.GetComponent<UIButtonManager>();
        Wire(ui.buttonManager);
        ui.dynamicInputManager = go.GetComponent<DynamicInputManager>();
        Wire(ui.dynamicInputManager);

        ui.dodgeIndicator = Part<ActionIndicator>(go, "DodgeIndicator");
        ui.basicAttackIndicator = Part<ActionIndicator>(go, "BasicAttackIndicator");
        // Indicator indices: skill slots take 0–4, the special attack 5 and the basic attack 6;
        // the dodge indicator keeps its default.
        ui.basicAttackIndicator.indicatorIndex = 6;
        ui.specialAttackIndicator = Part<ActionIndicator>(go, "SpecialAttackIndicator");
        ui.specialAttackIndicator.indicatorIndex = 5;
        for (int i = 0; i < 5; i++)
        {
            ActionIndicator slot = Part<ActionIndicator>(go, "SkillIndicator" + i);
            slot.indicatorIndex = i;
            ui.skillIndicators.Add(slot);
        }

        ui.healthUIManager = Part<HealthUI>(go, "Health");
        ui.healthUIManager.hearts = new List<Image>();
        // Eight heart images; the hearts list is replaced, so any list Wire made inside Part is
        // dropped.
        for (int i = 0; i < 8; i++)
            ui.healthUIManager.hearts.Add(StartingScreenScene.Child(ui.healthUIManager.gameObject, "Heart" + i, typeof(Image)).GetComponent<Image>());
        ui.experienceUIManager = Part<ExperienceUI>(go, "Experience");
        ui.goldUIManager = Part<GameplayGoldUI>(go, "Gold");
        ui.statsPanel = Part<StatsPanel>(go, "StatsPanel");
        ui.passiveSkillsUIManager = Part<PassiveSkillsUIManager>(go, "PassiveSkills");
        ui.statusEffectUIManager = Part<StatusEffectUIManager>(go, "StatusEffects");
        ui.crosshairCursor = Part<CrosshairUI>(go, "Crosshair");

        ui.levelUpUIManager = Part<LevelUpUIManager>(go, "LevelUpUI");
        ui.levelUpUIManager.gameObject.SetActive(false);
        ui.pauseMenuManager = BuildPauseMenu(go, ui);
        ui.chestUIManager = Part<ChestUIManager>(go, "ChestUI");
        ui.chestUIManager.gameObject.SetActive(false);
        ui.stageClearUIManager = ClearPanel(go, "StageClearUI");
        ui.stageFailUIManager = ClearPanel(go, "StageFailUI");

        // The localized strings of the progress text, from the Gameplay table.
        ui.stageProgressSpawnedLocalizedString = new UnityEngine.Localization.LocalizedString("Gameplay", "Spawned:");
        ui.stageProgressDefeatedLocalizedString = new UnityEngine.Localization.LocalizedString("Gameplay", "Defeated:");
        ui.stageProgressExplorerLocalizedString = new UnityEngine.Localization.LocalizedString("Gameplay", "Explorer");
        // Runs after every part above is set, because Wire fills only references that are still
        // null, so nothing is made twice. It must also come before the next three lines, which use
        // the objects Wire creates for gotoTheExitUI, pointerManager and stageObjectiveUI.
        Wire(ui);
        ui.gotoTheExitUI.SetActive(false);
        ui.pointerManager.SetActive(false);
        ui.stageObjectiveUI.SetActive(false);
        return ui;
    }

    /// <summary>The pause menu: resume, settings, tutorial, retry, exit; and the retry/exit confirmation (yes, no).</summary>
    static PauseMenuManager BuildPauseMenu(GameObject parent, GameplayUIManager ui)
    {
        PauseMenuManager pause = Part<PauseMenuManager>(parent, "PauseMenu");
        pause.soundEffectsManager = ui.soundEffectsManager;
        // The pause menu gets the same list object as the HUD, not a copy, so it sees the same
        // five indicators.
        pause.skillIndicators = ui.skillIndicators;
        string[] labels = { "Resume", "Settings", "Tutorial", "Retry", "Exit" };
        // Index-aligned with labels: label i gets action i and optionIndex i, so "Retry" (3) opens
        // the retry confirmation.
        var actions = new UnityEngine.Events.UnityAction[] { ui.TogglePauseMenu, ui.ToggleSettingsMenu, ui.ToggleTutorialMenu,
                                                              pause.ShowRetryConfirmationPanel, pause.ShowExitConfirmationPanel };
        for (int i = 0; i < labels.Length; i++) pause.options.Add(Option(pause.gameObject, pause, labels[i], i, actions[i]));
        // confirmationPanel was created by the Wire call inside Part; Yes is index 0 and No is
        // index 1 on that panel.
        pause.confirmationOptions.Add(Option(pause.confirmationPanel, pause, "Yes", 0, pause.ConfirmOption));
        pause.confirmationOptions.Add(Option(pause.confirmationPanel, pause, "No", 1, pause.HideConfirmationPanel));
        pause.confirmationPanel.SetActive(false);
        pause.gameObject.SetActive(false);
        return pause;
    }

    public static UIOption Option(GameObject parent, MenuUIOptionManager menu, string label, int index, UnityEngine.Events.UnityAction action)
    {
        GameObject go = StartingScreenScene.Child(parent, label, typeof(TextMeshProUGUI));
        // For example, index 3 sits at y = -120 under its parent.
        go.transform.localPosition = new Vector3(0f, -40f * index, 0f); // one row per option, top down
        go.GetComponent<TextMeshProUGUI>().text = label;
        UIOption option = go.AddComponent<UIOption>();
        option.menuManager = menu;
        option.optionIndex = index;
        option.normalColor = Color.white;
        option.selectedColor = Color.cyan;
        // Choosing the option invokes the action through onMyOwnEvent.
        option.onMyOwnEvent.AddListener(action);
        return option;
    }

    static StageClearUIManager ClearPanel(GameObject parent, string name)
    {
        // Used for both the clear panel and the fail panel: a gold entry plus three collected-item
        // entries, hidden until shown.
        StageClearUIManager panel = Part<StageClearUIManager>(parent, name);
        panel.goldCollectedInfo = Part<StageClearCollectedInfo>(panel.gameObject, "GoldCollected");
        for (int i = 0; i < 3; i++) panel.collectedInfos.Add(Part<StageClearCollectedInfo>(panel.gameObject, "Collected" + i));
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>A child object carrying T, with T's plain UI references (objects, texts, images) filled in.</summary>
    public static T Part<T>(GameObject parent, string name) where T : Component
    {
        // Wire runs after AddComponent, so T's fields are filled with children of the new part's
        // own object.
        T part = StartingScreenScene.Child(parent, name).AddComponent<T>();
        Wire(part);
        return part;
    }

    /// <summary>
    /// Matched by exact type: a field declared as a base text type or as a Component is not filled.
    /// </summary>
    static readonly Type[] Leaves = { typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Image), typeof(TextMeshProUGUI), typeof(Animator) };

    /// <summary>
    /// Gives each unset serialized reference of a plain UI type (GameObject, Transform, Image, text, Animator) its
    /// own child object, as the scene's hierarchy would.
    /// </summary>
    public static void Wire(Component c)
    {
        // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly on
        // each level is what reaches base classes' private fields. For a component that is not a
        // MonoBehaviour, the loop ends when BaseType becomes null.
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A non-public field counts only if it carries [SerializeField], as Unity
                // serializes it.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                // Unity never leaves a serialized list null: an empty one is an empty list.
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                // Skips any type that is not a leaf, and any field already set. The cast to
                // UnityEngine.Object uses Unity's own null check, so a destroyed reference counts
                // as unset and is refilled.
                if (Array.IndexOf(Leaves, f.FieldType) < 0 || f.GetValue(c) as UnityEngine.Object != null) continue;
                // The child is named after the field, one child per field.
                GameObject child = StartingScreenScene.Child(c.gameObject, f.Name);
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, child);
                else if (f.FieldType == typeof(Transform)) f.SetValue(c, child.transform);
                else f.SetValue(c, child.AddComponent(f.FieldType));
            }
    }

    /// <summary>The player walks onto a trigger: moves there and runs two frames, so a physics step raises OnTriggerEnter2D.</summary>
    public static void WalkTo(Character player, Vector3 position)
    {
        player.transform.position = position;
        EngineLoop.Step(1f / 60f);
        // Two steps: the first physics step after the move detects the overlap and raises
        // OnTriggerEnter2D on the trigger.
        EngineLoop.Step(1f / 60f);
    }
}
