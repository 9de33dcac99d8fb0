// Helpers for the stage branch tests: a stage entered with a chosen hero,
// buff and difficulty (StageScene builds it), the reward parts the other stage tests leave out (the chest window's
// skill and material holders, stage materials), and pickups placed on the ground as their prefabs are.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class StageBranchScene
{
    /// <summary>Persistent managers, the chosen hero and difficulty; the stage's one wave enemy waits spawnInterval (1000 s).</summary>
    public static StageScene Enter(DifficultySetting difficulty = DifficultySetting.Normal, CharacterClass hero = CharacterClass.Sculptor,
                                   System.Action<StageScene> beforeStart = null, float spawnInterval = 1000f)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(hero, StageBuff.None, difficulty);
        StageScene stage = StageScene.Build(waveEnemies: 1, spawnInterval: spawnInterval, goldForWinning: 100);
        beforeStart?.Invoke(stage);
        StartingScreenScene.Activate();
        EngineLoop.Step(1f / 60f);
        return stage;
    }

    /// <summary>A material asset of the given kind (a Design is a CollectibleDesign, as the game's design assets are).</summary>
    public static MaterialInfo Material(int id, MaterialType type = MaterialType.Material)
    {
        MaterialInfo info = type == MaterialType.Design ? ScriptableObject.CreateInstance<CollectibleDesign>() : ScriptableObject.CreateInstance<MaterialInfo>();
        info.materialID = id;
        info.materialType = type;
        info.materialName = "Material" + id;
        info.materialUIImage = new Sprite();
        return info;
    }

    /// <summary>The stage's win rewards, as the scene's StageManager lists them.</summary>
    public static void WinRewards(this StageScene stage, params (MaterialInfo info, int amount)[] rewards)
    {
        foreach ((MaterialInfo info, int amount) in rewards)
            stage.manager.materialsForWinning.Add(new CollectedMaterialInfo { materialInfo = info, amount = amount });
    }

    /// <summary>The chest window's parts the round-one stage left out: the skill holder, its tree info, three material holders.</summary>
    public static ChestUIManager ChestWindow(this StageScene stage)
    {
        ChestUIManager chest = stage.ui.chestUIManager;
        chest.skillHolder = StageScene.Part<ChestSkillHolder>(chest.gameObject, "SkillHolder");
        chest.skillTreeInfoHolder = StageScene.Part<SkillTreeInfoUIHolder>(chest.gameObject, "SkillTreeInfo");
        for (int i = 0; i < 3; i++) chest.materialHolders.Add(StageScene.Part<ChestMaterialHolder>(chest.gameObject, "MaterialHolder" + i));
        return chest;
    }

    /// <summary>A skill chest (as a mini-boss drops it): a Player trigger holding its gold.</summary>
    public static Chest SkillChest(Vector3 position, int gold)
    {
        var go = new GameObject("SkillChest", typeof(CircleCollider2D));
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.transform.position = position;
        Chest chest = go.AddComponent<Chest>();
        chest.chestType = ChestType.Skill;
        chest.goldAmount = gold;
        return chest;
    }

    /// <summary>A mail pickup on the ground: a trigger with its sound.</summary>
    public static MailCollectable Mail(MailType type, int id, Vector3 position)
    {
        var go = new GameObject("Mail", typeof(CircleCollider2D), typeof(SoundEffectsManager));
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.transform.position = position;
        MailCollectable mail = go.AddComponent<MailCollectable>();
        mail.mailType = type;
        mail.mailID = id;
        mail.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        return mail;
    }

    /// <summary>Continue on the clear screen, then the fade's end: the next scene (built empty) loads.</summary>
    public static string ContinueToNextScene(StageScene stage)
    {
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
        stage.Player.OnSelectUI(new UnityEngine.InputSystem.InputAction.CallbackContext(UnityEngine.InputSystem.InputActionPhase.Performed, null));
        stage.manager.sceneTransitionManager.FinishedTransition();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>The level-up window's stage-material filler asset, as the stage canvas holds it.</summary>
    public static StageMaterialSkill MaterialFiller()
    {
        var skill = ScriptableObject.CreateInstance<StageMaterialSkill>();
        skill.skillType = SkillType.MaterialSkill;
        skill.skillNameLocalizedString = new UnityEngine.Localization.LocalizedString("Skills", "StageMaterial");
        skill.levelDescriptionsLocalizedStrings.Add(new UnityEngine.Localization.LocalizedString("Skills", "StageMaterial_Description"));
        return skill;
    }

    /// <summary>The Mythical Forge's mold (a Blacksmith skill object, as his skill pool ships it) placed at a point.</summary>
    public static MythicalForgeMold ForgeMold(Vector3 position)
    {
        GameObject prefab = Resources.Load<GameObject>("CharacterObjects/Blacksmith/MythicalForgeMold");
        MythicalForgeMold mold = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<MythicalForgeMold>();
        // 10 s before it vanishes; a legendary weapon spends 1 durability every 5 s.
        mold.DefineParameters(10f, 20, 0f, 5f, 1, 0f);
        return mold;
    }

    /// <summary>A weapon lying on the ground (a clone of the shipped pickup prefab holding it).</summary>
    public static WeaponCollectable DroppedWeapon(ForgeableWeapon weapon, Vector3 position)
    {
        WeaponCollectable collectable = Object.Instantiate(Resources.Load<GameObject>("CharacterObjects/Blacksmith/WeaponCollectable"), position, Quaternion.identity).GetComponent<WeaponCollectable>();
        collectable.DefineWeapon(weapon);
        return collectable;
    }
}
