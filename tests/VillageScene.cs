// Test helper shared by every Village job (48-64): builds the Village scene from the game's own classes, as the
// scene file would (VillageManager, VillageUIManager with its upgrade panel, level list, inventory and
// notification panel, the buildings with their construction effects, a tutorial prefab). Kept generic on purpose:
// job-specific setup (sub-menus, save contents) belongs in the tests or in a job's own helper.
//
// Use: VillageScene.Create() makes the scene's objects inactive; add buildings (AddBuilding) and set fields;
// Activate() wakes them (Start runs on the next frame). Needs StartingScreenScene.BuildPersistentManagers() first.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VillageScene
{
    public VillageManager manager;
    public VillageUIManager ui;
    public GameObject canvas;
    /// <summary>Inactive holder of prefab templates: Instantiate-ing a child under an active parent wakes the copy.</summary>
    public GameObject prefabs;
    public MaterialDatabase materials;

    public static InputAction.CallbackContext Performed(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);

    public static TextMeshProUGUI Text(GameObject parent, string name) =>
        StartingScreenScene.Child(parent, name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    static Animator Animated(GameObject go) => go.GetComponent<Animator>() ?? go.AddComponent<Animator>();

    /// <summary>Makes the Village scene (inactive until Activate). The material database holds materialCount
    /// materials whose materialID is their index.</summary>
    public static VillageScene Create(int materialCount = 20)
    {
        var v = new VillageScene();
        SceneManager.SetActiveSceneName("Village");
        v.canvas = StartingScreenScene.BuildCameraAndCanvas();
        v.prefabs = new GameObject("Prefabs");
        v.prefabs.SetActive(false); // never activated: its children are templates
        v.materials = ScriptableObject.CreateInstance<MaterialDatabase>();
        for (int i = 0; i < materialCount; i++)
        {
            MaterialInfo m = ScriptableObject.CreateInstance<MaterialInfo>();
            m.name = m.materialName = "Material" + i;
            m.materialID = i;
            m.localizedMaterialName = new LocalizedString("Materials", m.materialName);
            v.materials.materials.Add(m);
        }

        GameObject managerObject = StartingScreenScene.Make("VillageManager", typeof(PlayerInput), typeof(SoundEffectsManager), typeof(UIButtonManager));
        VillageManager manager = v.manager = managerObject.AddComponent<VillageManager>();
        manager.playerInput = managerObject.GetComponent<PlayerInput>();
        manager.playerInput.actions = StartingScreenScene.MakeActions();
        manager.playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        manager.soundEffectsManager = managerObject.GetComponent<SoundEffectsManager>();
        manager.buttonManager = managerObject.GetComponent<UIButtonManager>();
        manager.buttonManager.buttons = new List<UIButton>();
        manager.sceneTransitionManager = StartingScreenScene.BuildTransition(v.canvas);
        manager.selector = StartingScreenScene.Make("Selector");
        manager.selectedBuildingCamera = StartingScreenScene.Make("SelectedBuildingCamera", typeof(Camera)).GetComponent<Camera>();
        GameObject cursor = StartingScreenScene.Child(v.canvas, "Crosshair", typeof(CrosshairUI));
        manager.crosshairCursor = cursor.GetComponent<CrosshairUI>();
        manager.crosshairCursor.cursorVisual = StartingScreenScene.Child(cursor, "CursorVisual", typeof(Image)).transform;
        manager.noGoldNotification = new LocalizedString("Village", "NoGold");
        manager.noMaterialNotification = new LocalizedString("Village", "NoMaterial");
        manager.firstVillagetutorialPrefab = v.TutorialPrefab("FirstVillageTutorial");

        GameObject uiObject = StartingScreenScene.Child(v.canvas, "VillageUI", typeof(VillageUIManager));
        VillageUIManager ui = v.ui = uiObject.GetComponent<VillageUIManager>();
        manager.villageUIManager = ui;
        ui.goldAmountText = Text(uiObject, "GoldAmount");
        ui.buildingUpgradeUI = BuildUpgradeUI(uiObject);
        ui.materialInventory = manager.materialInventory = v.BuildInventory(uiObject, manager.soundEffectsManager);
        ui.notificationPanel = BuildNotificationPanel(uiObject, manager.soundEffectsManager);
        ui.mailSystemUI = BuildMailSystem(uiObject, manager);
        return v;
    }

    static BuildingUpgradeUI BuildUpgradeUI(GameObject parent)
    {
        GameObject go = StartingScreenScene.Child(parent, "BuildingUpgradeUI", typeof(Animator), typeof(BuildingUpgradeUI));
        BuildingUpgradeUI upgrade = go.GetComponent<BuildingUpgradeUI>();
        upgrade.animator = go.GetComponent<Animator>();
        upgrade.buildingName = Text(go, "Name");
        upgrade.buildingLevel = Text(go, "Level");
        upgrade.buildingEffect1 = Text(go, "Effect1");
        upgrade.buildingEffect2 = Text(go, "Effect2");
        upgrade.buildingEffect3 = Text(go, "Effect3");
        upgrade.nextLevelBuildingEffect = Text(go, "NextLevelEffect");
        upgrade.upgradeCostText = Text(go, "UpgradeCost");
        for (int i = 0; i < 4; i++)
        {
            GameObject holder = StartingScreenScene.Child(go, "MaterialHolder" + i, typeof(BuildingUpgradeMaterialHolder));
            var h = holder.GetComponent<BuildingUpgradeMaterialHolder>();
            h.materialImage = StartingScreenScene.Child(holder, "Image", typeof(Image)).GetComponent<Image>();
            h.amountText = Text(holder, "Amount");
            upgrade.upgradeMaterialHolders.Add(h);
        }
        upgrade.lockedOverlay = StartingScreenScene.Child(go, "LockedOverlay");
        upgrade.outOfContextOverlay = StartingScreenScene.Child(go, "OutOfContextOverlay");
        upgrade.closeRaycast = StartingScreenScene.Child(go, "CloseRaycast");

        GameObject list = StartingScreenScene.Child(parent, "BuildingLevelList", typeof(Animator), typeof(BuildingLevelListManager));
        BuildingLevelListManager levels = upgrade.levelListManager = list.GetComponent<BuildingLevelListManager>();
        levels.animator = list.GetComponent<Animator>();
        levels.buildingName = Text(list, "Name");
        levels.scrollRect = StartingScreenScene.Child(list, "Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
        levels.contentHolder = StartingScreenScene.Child(levels.scrollRect.gameObject, "Content").transform;
        levels.outOfContextOverlay = StartingScreenScene.Child(list, "OutOfContextOverlay");
        for (int i = 0; i < 40; i++)
        {
            GameObject cell = StartingScreenScene.Child(levels.contentHolder.gameObject, "Cell" + i, typeof(Image), typeof(BuildingLevelInfoCell));
            var c = cell.GetComponent<BuildingLevelInfoCell>();
            c.background = cell.GetComponent<Image>();
            c.levelNumberText = Text(cell, "Number");
            c.levelEffectText = Text(cell, "Effect");
        }
        return upgrade;
    }

    VillageMaterialInventory BuildInventory(GameObject parent, SoundEffectsManager sounds)
    {
        GameObject go = StartingScreenScene.Child(parent, "MaterialInventory", typeof(Animator), typeof(VillageMaterialInventory));
        var inventory = go.GetComponent<VillageMaterialInventory>();
        inventory.animator = go.GetComponent<Animator>();
        inventory.materialDatabase = materials;
        inventory.soundEffectsManager = sounds;
        inventory.pageNumberText = Text(go, "PageNumber");
        inventory.turnPageLeftButton = StartingScreenScene.Child(go, "TurnPageLeft");
        inventory.turnPageRightButton = StartingScreenScene.Child(go, "TurnPageRight");
        for (int i = 0; i < 15; i++)
        {
            GameObject slot = StartingScreenScene.Child(go, "Slot" + i, typeof(InventoryMaterialSlot));
            var s = slot.GetComponent<InventoryMaterialSlot>();
            s.materialImage = StartingScreenScene.Child(slot, "Image", typeof(Image)).GetComponent<Image>();
            s.materialAmountText = Text(slot, "Amount");
            inventory.materialSlots.Add(s);
        }
        return inventory;
    }

    static NotificationPanel BuildNotificationPanel(GameObject parent, SoundEffectsManager sounds)
    {
        GameObject go = StartingScreenScene.Child(parent, "NotificationPanel", typeof(Animator), typeof(NotificationPanel));
        var panel = go.GetComponent<NotificationPanel>();
        panel.animator = go.GetComponent<Animator>();
        panel.notificationText = Text(go, "Text");
        panel.soundEffectsManager = sounds;
        return panel;
    }

    /// <summary>The mail menu (inactive until VillageManager.OpenMailSystem shows it): 12 mail slots, the three tabs'
    /// views, and empty news/letter/secret databases that a test fills with the mail it needs.</summary>
    static MailSystemUIManager BuildMailSystem(GameObject parent, VillageManager manager)
    {
        GameObject go = StartingScreenScene.Child(parent, "MailSystem", typeof(Animator), typeof(SoundEffectsManager), typeof(Image));
        go.SetActive(false);
        MailSystemUIManager mail = go.AddComponent<MailSystemUIManager>();
        mail.villageManager = manager;
        mail.animator = go.GetComponent<Animator>();
        mail.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        mail.backgroundImage = go.GetComponent<Image>();
        mail.selector = StartingScreenScene.Child(go, "Selector");
        mail.pageNumberText = Text(go, "PageNumber");
        mail.turnPageLeftButton = StartingScreenScene.Child(go, "TurnPageLeft");
        mail.turnPageRightButton = StartingScreenScene.Child(go, "TurnPageRight");
        for (int i = 0; i < 12; i++)
        {
            GameObject slot = StartingScreenScene.Child(go, "MailSlot" + i, typeof(TextMeshProUGUI));
            UIOption option = slot.AddComponent<UIOption>();
            option.optionText = slot.GetComponent<TextMeshProUGUI>();
            option.menuManager = mail;
            option.optionIndex = i;
            mail.options.Add(option);
            mail.unreadMailIndicators.Add(StartingScreenScene.Child(slot, "Unread"));
        }
        mail.newspaperStructure = StartingScreenScene.Child(go, "Newspaper");
        mail.newspaperText = Text(mail.newspaperStructure, "Text");
        mail.letterStructure = StartingScreenScene.Child(go, "Letter");
        mail.letterRecipientText = Text(mail.letterStructure, "Recipient");
        mail.letterSenderText = Text(mail.letterStructure, "Sender");
        mail.letterText = Text(mail.letterStructure, "Text");
        mail.secretStructure = StartingScreenScene.Child(go, "Secret");
        mail.secretText = Text(mail.secretStructure, "Text");
        (mail.newsScrollRect, mail.newsScrollBar) = Scroll(mail.newspaperStructure);
        (mail.lettersScrollRect, mail.lettersScrollBar) = Scroll(mail.letterStructure);
        (mail.secretsScrollRect, mail.secretsScrollBar) = Scroll(mail.secretStructure);
        mail.newsDatabase = ScriptableObject.CreateInstance<NewsDatabase>();
        mail.letterDatabase = ScriptableObject.CreateInstance<LetterDatabase>();
        mail.secretsDatabase = ScriptableObject.CreateInstance<SecretDatabase>();
        return mail;
    }

    static (ScrollRect, Scrollbar) Scroll(GameObject parent) =>
        (StartingScreenScene.Child(parent, "ScrollRect", typeof(ScrollRect)).GetComponent<ScrollRect>(),
         StartingScreenScene.Child(parent, "Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>());

    /// <summary>Adds the mailbox (a VillageBuilding that opens the mail menu) to the buildings.</summary>
    public Mailbox AddMailbox()
    {
        Mailbox mailbox = AddBuilding<Mailbox>(BuildingNames.Pier); // its type only matters to the Restaurant/Gallery loops
        mailbox.doesNotUpgrade = true;
        manager.mailbox = mailbox;
        return mailbox;
    }

    /// <summary>A tutorial prefab (one page) as VillageManager.OpenTutorial and the buildings instantiate it.</summary>
    public GameObject TutorialPrefab(string name)
    {
        GameObject go = StartingScreenScene.Child(prefabs, name, typeof(Animator), typeof(SoundEffectsManager), typeof(UIButtonManager), typeof(TutorialInGameUIManager));
        var tutorial = go.GetComponent<TutorialInGameUIManager>();
        tutorial.animator = go.GetComponent<Animator>();
        tutorial.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        tutorial.uiButtonManager = go.GetComponent<UIButtonManager>();
        tutorial.uiButtonManager.buttons = new List<UIButton>();
        tutorial.pageNumberText = Text(go, "PageNumber");
        tutorial.pages.Add(StartingScreenScene.Child(go, "Page0"));
        tutorial.isInVillage = true;
        return go;
    }

    /// <summary>One level of a building: the cost (gold and materials) of the upgrade from this level.</summary>
    public BuildingLevelInfo Level(int gold, params (int materialID, int amount)[] cost)
    {
        var level = new BuildingLevelInfo { nextLevelUpgradeCost = gold, nextLevelEffectLocalizedText = new LocalizedString("Buildings", "NextLevel") };
        foreach (var (id, amount) in cost)
            level.materialsForLevelUp.Add(new UpgradeMaterialInfo { materialInfo = materials.materials[id], amount = amount });
        return level;
    }

    /// <summary>Adds a building of class T (VillageBuilding or a subclass) to VillageManager.buildings. Without levels
    /// it gets 30 free levels (cost 0), enough for any unlock.</summary>
    public T AddBuilding<T>(BuildingNames type, params BuildingLevelInfo[] levels) where T : VillageBuilding
    {
        GameObject go = StartingScreenScene.Make(type.ToString(), typeof(Animator));
        T building = go.AddComponent<T>();
        building.villageManager = manager;
        building.animator = go.GetComponent<Animator>();
        building.selectorPosition = StartingScreenScene.Child(go, "SelectorPosition").transform;
        building.cameraFocalPoint = StartingScreenScene.Child(go, "CameraFocalPoint").transform;
        GameObject effect = StartingScreenScene.Child(go, "ConstructionEffect", typeof(Animator), typeof(ConstructionEffect));
        effect.SetActive(false);
        building.constructionEffect = effect.GetComponent<ConstructionEffect>();
        building.constructionEffect.animator = effect.GetComponent<Animator>();
        building.constructionEffect.building = building;

        BuildingInfo info = building.buildingInfo = ScriptableObject.CreateInstance<BuildingInfo>();
        info.name = info.buildingName = type.ToString();
        info.buildingType = type;
        info.buildingNameLocalizedString = new LocalizedString("Buildings", type.ToString());
        if (levels.Length == 0)
            for (int i = 0; i < 30; i++) info.levelInfo.Add(Level(0));
        info.levelInfo.AddRange(levels);
        info.maxLevel = info.levelInfo.Count;

        building.buildingIndex = manager.buildings.Count;
        manager.buildings.Add(building);
        return building;
    }

    /// <summary>A sub-menu object of class T for a building (inactive until the upgrade UI opens it, as in the
    /// scene), with the base BuildingSubMenu fields set.</summary>
    public T AddSubMenu<T>(string name) where T : BuildingSubMenu
    {
        GameObject go = StartingScreenScene.Child(ui.gameObject, name, typeof(Animator));
        T menu = go.AddComponent<T>();
        menu.villageManager = manager;
        menu.villageUIManager = ui;
        menu.animator = go.GetComponent<Animator>();
        menu.outOfContextOverlay = StartingScreenScene.Child(go, "OutOfContextOverlay");
        return menu;
    }

    public void Activate() => StartingScreenScene.Activate();

    /// <summary>Gives the player gold and saves it (works before and after GameplayManager.Start loads it).</summary>
    public static void GiveGold(int amount)
    {
        GameplayManager.instance.IncreaseGoldAmount(amount);
        SaveStateManager.instance.SaveGold();
    }

    /// <summary>Selects building i and runs its upgrade through the player's input: Select opens the upgrade
    /// panel, Select again pays and starts the construction, whose animation events apply the level and end it.</summary>
    public void Upgrade(int buildingIndex)
    {
        manager.SetSelectedBuilding(buildingIndex);
        manager.OnSelectUI(Performed());
        manager.OnSelectUI(Performed());
        ConstructionEffect effect = manager.buildings[buildingIndex].constructionEffect;
        if (!effect.gameObject.activeSelf) return; // not paid: nothing was started
        effect.UpgradeBuilding();
        effect.AnimationFinished();
    }

    /// <summary>Upgrades building i level by level up to the given level, dismissing each tutorial an upgrade
    /// opens (Hide, then the hide animation's end event) as the player would.</summary>
    public void UpgradeTo(int buildingIndex, int level)
    {
        while (manager.buildings[buildingIndex].currentBuildingLevel < level)
        {
            int before = manager.buildings[buildingIndex].currentBuildingLevel;
            Upgrade(buildingIndex);
            if (OpenTutorial() is TutorialInGameUIManager tutorial)
            {
                tutorial.HideMenu();
                tutorial.TransitionFinished(); // destroys it at the end of the frame
                dismissed.Add(tutorial);
            }
            if (manager.buildings[buildingIndex].currentBuildingLevel == before) return; // could not pay
        }
    }

    readonly HashSet<TutorialInGameUIManager> dismissed = new HashSet<TutorialInGameUIManager>();

    /// <summary>The tutorial currently open on the village UI, if any.</summary>
    public TutorialInGameUIManager OpenTutorial()
    {
        foreach (TutorialInGameUIManager t in ui.GetComponentsInChildren<TutorialInGameUIManager>())
            if (!dismissed.Contains(t)) return t;
        return null;
    }
}
