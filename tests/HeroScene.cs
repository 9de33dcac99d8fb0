// Helpers for the hero-control tests (move, attack, skills, level-up, pause): enter a stage with the chosen
// hero (StageScene builds it), reach the hero's parts, and make input contexts as PlayerInput would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public static class HeroScene
{
    /// <summary>Boots the persistent managers (unless the test already did), chooses the hero and enters the stage (the hero spawns in Start).</summary>
    public static StageScene Enter(string controlScheme = "Keyboard&Mouse", CharacterClass hero = CharacterClass.Sculptor)
    {
        if (GameplayManager.instance == null) StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(hero);
        GameplayManager.instance.lastScreenControlScheme = controlScheme;
        // No waves get in the way: the wave enemy waits 100 s.
        return StageScene.Enter(waveEnemies: 1, spawnInterval: 100f);
    }

    /// <summary>
    /// As the player gets there: the maps chose the stage; the selection screen's hero row holds the hero (unlocked
    /// in the save); the hero is clicked and the run starts; the stage loads and StageManager spawns the hero. No
    /// wave enemy comes for 100 s. <paramref name="save"/> adds what earlier visits left in the save.
    /// </summary>
    public static StageScene EnterRunFromSelection(CharacterClass hero, System.Action save = null, float spawnInterval = 100f)
    {
        if (GameplayManager.instance == null) StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.SaveUnlockedCharacter(hero);
        save?.Invoke();
        GameplayManager.instance.SetChosenArea(StageScene.AreaName, StageScene.AreaIndex);
        GameplayManager.instance.SetChosenStage(StageScene.StageName, StageScene.StageIndex, StageBuff.None);
        GameplayManager.instance.lastScreenControlScheme = "Keyboard&Mouse";
        CharacterSelectionScene.Screen screen = CharacterSelectionScene.Build();
        Step(2);
        screen.buttons.Single(b => b.characterClass == hero).OnPointerClick(null);
        StageScene stage = null;
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => { stage = StageScene.Build(waveEnemies: 1, spawnInterval: spawnInterval); StartingScreenScene.Activate(); };
        screen.manager.OnSelectUI(MapScene.Performed());
        MapScene.FinishFade(screen.parts.transition);
        Step(1);
        Xunit.Assert.Equal(StageScene.StageName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Xunit.Assert.Equal(hero, stage.Player.characterClass);
        stage.Player.currentStats.critChance = 0f; // no random critical hits
        return stage;
    }

    public static InputAction.CallbackContext Press(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);
    public static InputAction.CallbackContext Release() => new InputAction.CallbackContext(InputActionPhase.Canceled);

    public static T Part<T>(this StageScene stage) where T : Component => stage.Player.GetComponent<T>();

    /// <summary>The Chisel's thrust (its weapon effect prefab: a trigger box ahead of the firing point).</summary>
    public static GameObject ChiselThrust => Resources.Load<GameObject>("Characters/Sculptor/ChiselThrust");

    /// <summary>A wave enemy (tagged as the enemy prefabs are) placed by the wave manager; it lives one frame later.</summary>
    public static Enemy SpawnEnemy(this StageScene stage, Vector3 position, int health = 100)
    {
        var before = new HashSet<Maligoo>(Object.FindObjectsOfType<Maligoo>());
        GameObject prefab = StageScene.MakeEnemyPrefab("Target", health, false);
        prefab.tag = "Enemy";
        stage.waves.SpawnNewEnemyAtLocation(prefab, position);
        EngineLoop.Step(1f / 60f);
        return Object.FindObjectsOfType<Maligoo>().Single(e => !before.Contains(e));
    }

    /// <summary>The level-up clip's end event, sent where the clip sends it: to the LevelUpEffect on the hero's effect child.</summary>
    public static void FinishLevelUpClip(Character hero) => hero.levelUpEffect.GetComponent<LevelUpEffect>().FinishAnimation();

    /// <summary>One level-up: the window opens on the pool's offers; the first wanted offer (else the first) is chosen. Returns the wanted skill taken, or null.</summary>
    public static CharacterSkill LevelUpAndTake(Character hero, LevelUpUIManager panel, System.Func<CharacterSkill, bool> wanted)
    {
        hero.IncreaseExperience(0, true);
        Step(2);
        FinishLevelUpClip(hero);
        Step(1);
        panel.FinishShowing();
        int pick = System.Math.Max(0, panel.chosenSkillsHolders.FindIndex(h => wanted(h.GetSkillInfo())));
        CharacterSkill offered = panel.chosenSkillsHolders[pick].GetSkillInfo();
        panel.SelectSkill(pick);
        hero.OnSelectUI(Press());
        panel.FinishHiding();
        Step(2);
        return wanted(offered) ? offered : null;
    }

    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++) EngineLoop.Step(1f / 60f);
    }

    /// <summary>A Sculptor active skill: places a shield idol (Characters/Sculptor/ShieldIdol) on a 5 s cooldown.</summary>
    public static CharacterSkill ProtectionIdolSkill => Object.Instantiate(Resources.Load<CharacterSkill>("Characters/Sculptor/ProtectionIdol"));

    /// <summary>As the scene's HUD has them: skill slots, special and basic attack can go auto; skill slots swap.</summary>
    public static void MakeSlotsAutoToggable(GameplayUIManager ui)
    {
        foreach (ActionIndicator slot in ui.skillIndicators) slot.isAutoToggable = slot.isSwapable = true;
        ui.specialAttackIndicator.isAutoToggable = true;
        ui.basicAttackIndicator.isAutoToggable = true;
    }

    /// <summary>
    /// The level-up window's parts as the stage canvas holds them: four offer holders with their skill-tree
    /// slots, the filler rewards (gold, instant heal), its texts; and the skill tooltip it shares with the HUD (and the passive skills' tooltip).
    /// </summary>
    public static LevelUpUIManager BuildLevelUpPanel(GameplayUIManager ui)
    {
        AddTooltip(ui);
        LevelUpUIManager panel = ui.levelUpUIManager;
        panel.soundEffectsManager = ui.soundEffectsManager;
        panel.skillIndicators = ui.skillIndicators;
        panel.passiveSkillUIManager = ui.passiveSkillsUIManager;
        panel.levelString = ui.experienceUIManager.levelString = new UnityEngine.Localization.LocalizedString("Gameplay", "Level");
        panel.chooseLocalizedString = new UnityEngine.Localization.LocalizedString("Gameplay", "Choose");
        panel.removeLocalizedString = new UnityEngine.Localization.LocalizedString("Gameplay", "Remove");
        panel.goldSkillScriptable = Filler<GoldSkill>(SkillType.GoldSkill, "GoldReward");
        panel.instantHealScriptable = Filler<InstantHealSkill>(SkillType.InstantHealSkill, "InstantHeal");
        for (int i = 0; i < 4; i++)
        {
            LevelUpChosenSkillUIHolder holder = StageScene.Part<LevelUpChosenSkillUIHolder>(panel.gameObject, "Offer" + i);
            holder.uiManager = panel;
            holder.holderIndex = i;
            panel.chosenSkillsHolders.Add(holder);
            panel.skillTreeInfoHolders.Add(StageScene.Part<SkillTreeInfoUIHolder>(panel.gameObject, "SkillTreeInfo" + i));
        }
        return panel;
    }

    /// <summary>The active-skill tooltip of the HUD (the pause menu shows the same one), the passive skills' tooltip, and the icon a dragged skill shows.</summary>
    public static void AddTooltip(GameplayUIManager ui)
    {
        if (ui.tooltip != null) return;
        ui.tooltip = StageScene.Part<ActiveSkillTooltip>(ui.gameObject, "ActiveSkillTooltip");
        ui.pauseMenuManager.tooltip = ui.tooltip;
        ui.pauseMenuManager.passiveSkillUIManager = ui.passiveSkillsUIManager;
        ui.passiveSkillsUIManager.tooltip = StageScene.Part<PassiveSkillTooltip>(ui.passiveSkillsUIManager.gameObject, "PassiveSkillTooltip");
        ui.swapSkillIndicator = StageScene.Part<SwapSkillIndicator>(ui.gameObject, "SwapSkillIndicator");
    }

    static T Filler<T>(SkillType type, string key) where T : CharacterSkill
    {
        T skill = ScriptableObject.CreateInstance<T>();
        skill.skillType = type;
        skill.skillNameLocalizedString = new UnityEngine.Localization.LocalizedString("Skills", key);
        skill.levelDescriptionsLocalizedStrings.Add(new UnityEngine.Localization.LocalizedString("Skills", key + "_Description"));
        return skill;
    }

    public static bool Playing(this Character hero, string state) => hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    public static int Health(Enemy enemy) => enemy.GetComponent<EnemyHealthManager>().currentHealth;

    /// <summary>Puts the mouse pointer over a world point (the stage camera's screen mapping).</summary>
    public static void PointMouseAt(Vector3 world)
    {
        Vector3 screen = Object.FindObjectOfType<Camera>(true).WorldToScreenPoint(world);
        Mouse.current.position.value = new Vector2(screen.x, screen.y);
    }
}
