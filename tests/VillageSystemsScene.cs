// Test helper for the village sub-menu jobs (50-56): builds each building's sub-menu from the game's own classes,
// as the Village scene would (cooking, sculpting, weaving, smithing, gathering), on top of the generic VillageScene,
// and drives them through VillageManager's input handlers.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Helpers that add sub-menus to a VillageScene and send it input. A test calls Enter, builds its
/// menus and sets fields while the objects are still inactive, then calls Open, and only after that
/// sends input.
/// </summary>
public static class VillageSystemsScene
{
    static SaveStateManager Save => SaveStateManager.instance;
    /// <summary>
    /// A new Performed context with no value on each access; the handlers below all receive it.
    /// </summary>
    static InputAction.CallbackContext P => VillageScene.Performed();

    /// <summary>The village with every tutorial seen and the building's saved level (its level logic replays the
    /// unlocks when the village starts). Objects stay inactive until Open.</summary>
    public static VillageScene Enter(BuildingNames type, int level)
    {
        StartingScreenScene.BuildPersistentManagers();
        // Every TutorialTypes value is marked seen, so no tutorial opens over the menu under test.
        foreach (TutorialTypes t in System.Enum.GetValues(typeof(TutorialTypes))) Save.SetTutorialStatus(t, true);
        // Saved before Create and Open, so the level is in the save when the village starts.
        Save.SaveBuildingLevel(type, level);
        return VillageScene.Create();
    }

    public static void Open(VillageScene village)
    {
        village.Activate();
        // Two 1/60 s frames after Activate let the woken objects run Start before a test sends
        // input.
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
    }

    // ---- the player's input, through VillageManager ----

    /// <summary>Selects building i, opens its panel (Select) and hands control to its sub-menu (SwapMenu).</summary>
    public static void OpenSubMenu(VillageScene v, int building = 0)
    {
        // Index 0 is the first building AddBuilding added. Select opens its panel, and SwapMenu
        // then passes input to the building's sub-menu.
        v.manager.SetSelectedBuilding(building);
        v.manager.OnSelectUI(P);
        v.manager.OnSwapMenu(P);
    }

    /// <summary>
    /// Each of these wrappers sends one Performed press to the matching VillageManager handler.
    /// </summary>
    public static void Select(VillageScene v) => v.manager.OnSelectUI(P);
    public static void Back(VillageScene v) => v.manager.OnGoBack(P);
    public static void RightTrigger(VillageScene v) => v.manager.OnRightTriggerPressed(P);
    public static void LeftTrigger(VillageScene v) => v.manager.OnLeftTriggerPressed(P);
    public static void RightBumper(VillageScene v) => v.manager.OnRightBumperPressed(P);

    /// <summary>The text of the village's notification panel (a LocalizedString answers its key).</summary>
    public static string Notice(VillageScene v) => v.ui.notificationPanel.notificationText.text;

    // ---- building blocks ----

    static TextMeshProUGUI Text(GameObject parent, string name) => VillageScene.Text(parent, name);
    /// <summary>
    /// Adds a child named name with an Image and returns that Image.
    /// </summary>
    static Image Image(GameObject parent, string name) => StartingScreenScene.Child(parent, name, typeof(Image)).GetComponent<Image>();
    static GameObject Child(GameObject parent, string name, params System.Type[] types) => StartingScreenScene.Child(parent, name, types);
    /// <summary>
    /// Every label and notification these helpers set uses the Village table, so a test can compare
    /// against the bare key, such as "NoSkillPoints".
    /// </summary>
    public static LocalizedString Key(string key) => new LocalizedString("Village", key);

    /// <summary>A cost list: (material id, amount) pairs of the scene's material database.</summary>
    public static List<UpgradeMaterialInfo> Cost(VillageScene v, params (int id, int amount)[] cost)
    {
        var list = new List<UpgradeMaterialInfo>();
        // The id indexes the material database, where Create made the index equal to materialID.
        // For example, Cost(v, (3, 2)) gives one entry of Material3 × 2. Pairs keep their order,
        // duplicates become separate entries, and an id past the database's end throws.
        foreach (var (id, amount) in cost) list.Add(new UpgradeMaterialInfo { materialInfo = v.materials.materials[id], amount = amount });
        return list;
    }

    static List<BuildingUpgradeMaterialHolder> Holders(GameObject parent, int count)
    {
        var holders = new List<BuildingUpgradeMaterialHolder>();
        // Holders are named MaterialHolder0, MaterialHolder1 and so on, each with its own image
        // and amount text; every caller here asks for 4.
        for (int i = 0; i < count; i++)
        {
            GameObject go = Child(parent, "MaterialHolder" + i, typeof(BuildingUpgradeMaterialHolder));
            var h = go.GetComponent<BuildingUpgradeMaterialHolder>();
            h.materialImage = Image(go, "Image");
            h.amountText = Text(go, "Amount");
            holders.Add(h);
        }
        return holders;
    }

    // ---- Restaurant: the kitchen (10 cells in two rows of 5) and 3 plates ----

    /// <summary>The kitchen, whose database is the shipped asset FoodSystemManager loads.</summary>
    public static FoodSystemMenu FoodMenu(VillageScene v)
    {
        FoodSystemMenu food = v.AddSubMenu<FoodSystemMenu>("FoodSystemMenu");
        food.soundEffectsManager = v.manager.soundEffectsManager;
        // Resources.Load reads the asset at this path under a Resources folder and returns null if
        // none is there.
        food.foodRecipeDatabase = Resources.Load<FoodRecipeDatabase>("FoodSystem/FoodRecipeDatabase");
        // The panel that shows a locked recipe's name, description and up to four cost materials.
        GameObject panel = Child(food.gameObject, "NewRecipeMenu", typeof(Animator), typeof(NewRecipeMenu));
        food.newRecipeMenu = panel.GetComponent<NewRecipeMenu>();
        food.newRecipeMenu.animator = panel.GetComponent<Animator>();
        food.newRecipeMenu.recipeName = Text(panel, "Name");
        food.newRecipeMenu.recipeDescription = Text(panel, "Description");
        food.newRecipeMenu.upgradeMaterialHolders = Holders(panel, 4);
        food.pageNumberText = Text(food.gameObject, "PageNumber");
        food.turnPageLeftButton = Child(food.gameObject, "TurnPageLeft");
        food.turnPageRightButton = Child(food.gameObject, "TurnPageRight");
        food.selectedFoodRecipeName = Text(food.gameObject, "RecipeName");
        food.selectedFoodRecipeDescription = Text(food.gameObject, "RecipeDescription");
        food.confirmButtonText = Text(food.gameObject, "Confirm");
        food.selectLocalizedString = Key("Select");
        food.removeLocalizedString = Key("Remove");
        food.noMaterialsToCookNotification = Key("NoMaterialsToCook");
        food.noAvailableSlotsNotification = Key("NoAvailableSlots");
        food.recipeAlreadySelectedNotification = Key("RecipeAlreadySelected");
        food.cookFirstNotification = Key("CookFirst");
        // Ten kitchen cells, added in order so that list index i is cell Kitchen i.
        for (int i = 0; i < 10; i++)
        {
            var cell = Child(food.gameObject, "Kitchen" + i, typeof(KitchenMenuSlot)).GetComponent<KitchenMenuSlot>();
            cell.slotImage = Image(cell.gameObject, "Slot");
            cell.foodRecipeImage = Image(cell.gameObject, "Recipe");
            cell.lockedSprite = Child(cell.gameObject, "Locked");
            food.kitchenMenuSlots.Add(cell);
        }
        // Three plate slots, each with an arrow object for the selected plate.
        for (int i = 0; i < 3; i++)
        {
            var plate = Child(food.gameObject, "Plate" + i, typeof(FoodSystemSlot)).GetComponent<FoodSystemSlot>();
            plate.slotImage = Image(plate.gameObject, "Slot");
            plate.foodRecipeImage = Image(plate.gameObject, "Recipe");
            plate.selectedArrow = Child(plate.gameObject, "Arrow");
            food.plateSlots.Add(plate);
        }
        return food;
    }

    // ---- Sculptor's gallery: 10 gallery cells and 3 displays ----

    /// <summary>The gallery, whose database is the shipped asset BlessingSystemManager loads.</summary>
    public static BlessingSystemMenu BlessingMenu(VillageScene v)
    {
        BlessingSystemMenu menu = v.AddSubMenu<BlessingSystemMenu>("BlessingSystemMenu");
        menu.soundEffectsManager = v.manager.soundEffectsManager;
        // Same Resources.Load lookup as the kitchen's, under the BlessingSystem folder.
        menu.blessingStatueDatabase = Resources.Load<BlessingStatueDatabase>("BlessingSystem/BlessingStatueDatabase");
        // The locked-statue panel, built like the kitchen's new-recipe panel with four cost
        // holders.
        GameObject panel = Child(menu.gameObject, "NewStatueMenu", typeof(Animator), typeof(NewStatueMenu));
        menu.newStatueMenu = panel.GetComponent<NewStatueMenu>();
        menu.newStatueMenu.animator = panel.GetComponent<Animator>();
        menu.newStatueMenu.statueName = Text(panel, "Name");
        menu.newStatueMenu.statueDescription = Text(panel, "Description");
        menu.newStatueMenu.upgradeMaterialHolders = Holders(panel, 4);
        menu.pageNumberText = Text(menu.gameObject, "PageNumber");
        menu.turnPageLeftButton = Child(menu.gameObject, "TurnPageLeft");
        menu.turnPageRightButton = Child(menu.gameObject, "TurnPageRight");
        menu.selectedStatueName = Text(menu.gameObject, "StatueName");
        menu.selectedStatueDescription = Text(menu.gameObject, "StatueDescription");
        menu.confirmButtonText = Text(menu.gameObject, "Confirm");
        menu.selectLocalizedString = Key("Select");
        menu.removeLocalizedString = Key("Remove");
        // The key is set under this field name as it stands on BlessingSystemMenu.
        menu.noMaterialsToScultNotification = Key("NoMaterialsToSculpt");
        menu.noAvailableSlotsNotification = Key("NoAvailableSlots");
        menu.statueAlreadySelectedNotification = Key("StatueAlreadySelected");
        menu.sculptFirstNotification = Key("SculptFirst");
        // Ten gallery cells and, below, three display slots, mirroring the kitchen's cells and
        // plates.
        for (int i = 0; i < 10; i++)
        {
            var cell = Child(menu.gameObject, "Gallery" + i, typeof(GalleryMenuSlot)).GetComponent<GalleryMenuSlot>();
            cell.slotImage = Image(cell.gameObject, "Slot");
            cell.statueImage = Image(cell.gameObject, "Statue");
            cell.lockedSprite = Child(cell.gameObject, "Locked");
            menu.galleryMenuSlots.Add(cell);
        }
        for (int i = 0; i < 3; i++)
        {
            var display = Child(menu.gameObject, "Display" + i, typeof(BlessingSystemSlot)).GetComponent<BlessingSystemSlot>();
            display.slotImage = Image(display.gameObject, "Slot");
            display.statueImage = Image(display.gameObject, "Statue");
            display.selectedArrow = Child(display.gameObject, "Arrow");
            menu.displaySlots.Add(display);
        }
        return menu;
    }

    // ---- Tailor shop / forge: one character slot with a skill tree ----

    /// <summary>A skill tree node's skill: (id, max level, prerequisite ids, contrary ids), made as a ClothingSkill
    /// or WeaponSkill asset.</summary>
    public struct Skill
    {
        public int id, maxLevel;
        public int[] requires, contrary;
        /// <summary>
        /// The constructor turns null requires or contrary into empty arrays, so Clothing and
        /// Weapon can read Length without a null check.
        /// </summary>
        public Skill(int id, int maxLevel = 1, int[] requires = null, int[] contrary = null)
        { this.id = id; this.maxLevel = maxLevel; this.requires = requires ?? new int[0]; this.contrary = contrary ?? new int[0]; }
    }

    /// <summary>An improving sub-menu of class TMenu with one slot of class TSlot for the hero, a tree of class TTree
    /// whose nodes (class TNode) hold the given skills, every level costing levelCost. The system's level-1 cap
    /// is maxLevel.</summary>
    public static TMenu ImprovingMenu<TMenu, TSlot, TTree, TNode>(VillageScene v, CharacterClass hero, int maxLevel,
        List<UpgradeMaterialInfo> levelCost, params Skill[] skills)
        where TMenu : ImprovingSystemSubMenu where TSlot : ImprovementSystemSlot
        where TTree : ImprovementSkillTreeManager where TNode : ImprovementSkillTreeNode
    {
        // The tooltip belongs to the village UI, not to one menu: the first improving menu creates
        // it, and later menus on the same village reuse it.
        if (v.ui.materialTooltip == null)
        {
            GameObject tip = Child(v.ui.gameObject, "MaterialTooltip", typeof(RectTransform), typeof(MaterialTooltip));
            v.ui.materialTooltip = tip.GetComponent<MaterialTooltip>();
            v.ui.materialTooltip.materialName = Text(tip, "Name");
            v.ui.materialTooltip.materialDescription = Text(tip, "Description");
            v.ui.materialTooltip.tooltipTransform = (RectTransform)tip.transform;
        }

        // The object is named after the menu class, so each class gets a distinct name.
        TMenu menu = v.AddSubMenu<TMenu>(typeof(TMenu).Name);
        menu.soundEffectsManager = v.manager.soundEffectsManager;
        // One cap per system level, with entry 0 set to 0 and entries 1 and 2 both set to
        // maxLevel; maxLevel 3 gives {0, 3, 3}.
        menu.maxLevelsPerSystemLevel = new List<int> { 0, maxLevel, maxLevel };
        menu.noSkillPointsNotification = Key("NoSkillPoints");
        menu.noPreRequisitesNotification = Key("NoPreRequisites");
        menu.blockedSkillNotification = Key("BlockedSkill");
        menu.notEnoughMaterials = Key("NotEnoughMaterials");
        menu.scrollRect = Child(menu.gameObject, "Scroll", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        // Hero slots are parented to this content panel, which AddSlot lays out.
        menu.contentPanel = (RectTransform)Child(menu.scrollRect.gameObject, "Content", typeof(RectTransform)).transform;

        // The panel that shows the max level, an upgrade button and four cost holders for raising
        // a level.
        GameObject pointMenu = Child(menu.gameObject, "NewSkillPointMenu", typeof(Animator), typeof(NewSkillPointMenu));
        menu.newSkillPointMenu = pointMenu.GetComponent<NewSkillPointMenu>();
        menu.newSkillPointMenu.animator = pointMenu.GetComponent<Animator>();
        menu.newSkillPointMenu.currentMaxLevelText = Child(pointMenu, "MaxLevel");
        menu.newSkillPointMenu.upgradeButton = Child(pointMenu, "UpgradeButton");
        menu.newSkillPointMenu.upgradeMaterialHolders = Holders(pointMenu, 4);
        GameObject treeMenu = Child(menu.gameObject, "SkillTreeMenu", typeof(Animator), typeof(ImprovementSkillTreeMenu));
        menu.skillTreeMenu = treeMenu.GetComponent<ImprovementSkillTreeMenu>();
        menu.skillTreeMenu.animator = treeMenu.GetComponent<Animator>();
        // The tree menu keeps a reference back to its menu, and AddSlot parents each hero's tree
        // under this menu's object.
        menu.skillTreeMenu.improvementSystemMenu = menu;
        ((RectTransform)menu.scrollRect.transform).sizeDelta = new Vector2(600, 200); // the view shows one slot
        // The first hero's slot; more heroes are added by calling AddSlot on the returned menu.
        return AddSlot<TMenu, TSlot, TTree, TNode>(menu, hero, maxLevel, levelCost, skills);
    }

    /// <summary>Adds the hero's slot (and its tree) to the menu, 200 below the last one as the list's layout
    /// places it.</summary>
    public static TMenu AddSlot<TMenu, TSlot, TTree, TNode>(TMenu menu, CharacterClass hero, int maxLevel,
        List<UpgradeMaterialInfo> levelCost, params Skill[] skills)
        where TMenu : ImprovingSystemSubMenu where TSlot : ImprovementSystemSlot
        where TTree : ImprovementSkillTreeManager where TNode : ImprovementSkillTreeNode
    {
        GameObject slotObject = Child(menu.contentPanel.gameObject, hero + "Slot", typeof(RectTransform), typeof(TSlot));
        // The offset is taken from the slots already added, because this slot joins the list only
        // at the end: the first slot sits at 0, the second at -200, the third at -400.
        slotObject.transform.localPosition = new Vector3(0, -200 * menu.improvementSlots.Count, 0);
        TSlot slot = slotObject.GetComponent<TSlot>();
        slot.characterClass = hero;
        slot.characterNameText = Text(slotObject, "Name");
        slot.levelText = Text(slotObject, "Level");
        slot.selector = Child(slotObject, "Selector");
        slot.selectorOverlay = Child(slotObject, "SelectorOverlay");
        slot.lockedImage = Child(slotObject, "Locked");
        ImprovementLevelInfo info = slot.levelInfo = ScriptableObject.CreateInstance<ImprovementLevelInfo>();
        info.characterName = Key(hero.ToString());
        info.characterClass = hero;
        info.maxLevel = maxLevel;
        // Every level gets the same levelCost list instance, so changing that list changes the
        // cost of all levels.
        for (int i = 0; i < maxLevel; i++) info.levelInfo.Add(new CharacterUpgradeLevelInfo { materialsForLevelUp = levelCost });
        // Links the slot to its own menu type; "as" yields null if the slot and menu classes don't
        // match.
        if (slot is WeavingSystemSlot w) w.weavingSystemSubMenu = menu as WeavingSystemSubMenu;
        if (slot is SmithingSystemSlot s) s.smithingSystemSubMenu = menu as SmithingSystemSubMenu;

        GameObject treeObject = Child(menu.skillTreeMenu.gameObject, hero + "SkillTree", typeof(TTree));
        TTree tree = treeObject.GetComponent<TTree>();
        slot.skillTree = tree;
        tree.characterClass = hero;
        tree.soundEffectsManager = menu.soundEffectsManager;
        tree.skillPointAmountText = Text(treeObject, "SkillPoints");
        tree.scrollRect = Child(treeObject, "Scroll", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        tree.contentPanel = (RectTransform)Child(tree.scrollRect.gameObject, "Content", typeof(RectTransform)).transform;
        // Both thresholds equal the skill count; four skills give {4, 4}.
        tree.improvementSystemIndexThesholds = new List<int> { skills.Length, skills.Length };
        // A single lock block is made, whatever the number of skills.
        tree.lockBlocks.Add(Child(treeObject, "LockBlock"));
        foreach (Skill skill in skills)
        {
            // Nodes are created and added in the order of skills, each named after its skill id.
            GameObject nodeObject = Child(tree.contentPanel.gameObject, "Node" + skill.id, typeof(RectTransform), typeof(Image), typeof(SkillTreeNavigationHelper), typeof(TNode));
            TNode node = nodeObject.GetComponent<TNode>();
            node.nodeImage = nodeObject.GetComponent<Image>();
            node.navigationHelper = nodeObject.GetComponent<SkillTreeNavigationHelper>();
            node.selector = Child(nodeObject, "Selector");
            node.levelText = Text(nodeObject, "Level");
            // The node class decides which skill asset is made; a node that is neither class gets
            // no skill.
            if (node is WeavingSkillTreeNode wn) wn.clothingSkill = Clothing(skill);
            if (node is WeaponSkillTreeNode sn) sn.weaponSkill = Weapon(skill);
            tree.nodes.Add(node);
        }
        menu.improvementSlots.Add(slot);
        return menu;
    }

    static List<LocalizedString> Descriptions(Skill s)
    {
        var list = new List<LocalizedString>();
        // maxLevel + 1 entries, from 0 to maxLevel inclusive; skill 7 with max level 2 gives keys
        // Skill7Level0, Skill7Level1 and Skill7Level2.
        for (int i = 0; i <= s.maxLevel; i++) list.Add(Key("Skill" + s.id + "Level" + i));
        return list;
    }

    static List<SkillPreRequisiteInfo> Requires(Skill s)
    {
        var list = new List<SkillPreRequisiteInfo>();
        // One prerequisite per required id, in the order given.
        foreach (int id in s.requires) list.Add(new SkillPreRequisiteInfo { skillID = id });
        return list;
    }

    static ClothingSkill Clothing(Skill s)
    {
        ClothingSkill c = ScriptableObject.CreateInstance<ClothingSkill>();
        c.skillID = s.id;
        c.maxLevel = s.maxLevel;
        c.skillNameLocalizedString = Key("Skill" + s.id);
        c.skillDescriptions = Descriptions(s);
        // Prerequisites and contrary skills are flagged only when their arrays are non-empty; all
        // prerequisites are always required.
        c.hasPrerequisites = s.requires.Length > 0;
        c.needsAllPreRequisites = true;
        c.preRequisiteSkillsInfo = Requires(s);
        c.hasContrarySkills = s.contrary.Length > 0;
        // The contrary ids are copied into a new list, so later edits to the array don't reach the
        // asset.
        c.contrarySkills = new List<int>(s.contrary);
        return c;
    }

    static WeaponSkill Weapon(Skill s)
    {
        // Builds a WeaponSkill from the same fields, in the same way as Clothing.
        WeaponSkill c = ScriptableObject.CreateInstance<WeaponSkill>();
        c.skillID = s.id;
        c.maxLevel = s.maxLevel;
        c.skillNameLocalizedString = Key("Skill" + s.id);
        c.skillDescriptions = Descriptions(s);
        c.hasPrerequisites = s.requires.Length > 0;
        c.needsAllPreRequisites = true;
        c.preRequisiteSkillsInfo = Requires(s);
        c.hasContrarySkills = s.contrary.Length > 0;
        c.contrarySkills = new List<int>(s.contrary);
        return c;
    }

    // ---- Gathering (woodcutting / fishing / farming): 3 slots and an area (or crop) picker ----

    /// <summary>A gathering area (or crop) whose three collectable materials are the given material ids.</summary>
    public static GatheringAreaInfo Area(VillageScene v, int id, params int[] materialIDs)
    {
        GatheringAreaInfo area = ScriptableObject.CreateInstance<GatheringAreaInfo>();
        // The same id serves as the area's id, its animator id and, through "Area" + id, its name
        // and key.
        area.gatheringAreaID = id;
        area.name = area.gatheringAreaName = "Area" + id;
        area.localizedGatheringAreaName = Key("Area" + id);
        area.gatheringAreaAnimatorID = id;
        // Each id indexes the material database, and the code adds as many materials as ids are
        // given.
        foreach (int m in materialIDs) area.collectableMaterials.Add(v.materials.materials[m]);
        return area;
    }

    public static TMenu GatheringMenu<TMenu, TPicker>(VillageScene v, params GatheringAreaInfo[] areas)
        where TMenu : GatheringSystemMenu where TPicker : GatheringAreaSelectionMenu
    {
        TMenu menu = v.AddSubMenu<TMenu>(typeof(TMenu).Name);
        menu.soundEffectsManager = v.manager.soundEffectsManager;
        menu.maxAmountText = Text(menu.gameObject, "MaxAmount");
        menu.amountPerRunText = Text(menu.gameObject, "AmountPerRun");
        menu.perRunLocalizedString = Key("PerRun");
        // Only the fishing and farming subclasses get their extra chance texts.
        if (menu is FishingSystemMenu fishing)
        {
            fishing.bigFishChanceText = Text(menu.gameObject, "BigFishChance");
            fishing.giantFishChanceText = Text(menu.gameObject, "GiantFishChance");
        }
        if (menu is FarmingSystemMenu farming) farming.doubleHarvestChanceText = Text(menu.gameObject, "DoubleChance");
        for (int i = 0; i < 3; i++)
        {
            // All three slots use WoodcuttingSlot, whatever the menu class, and each starts
            // locked.
            GameObject go = Child(menu.gameObject, "Slot" + i, typeof(Animator), typeof(WoodcuttingSlot));
            var slot = go.GetComponent<WoodcuttingSlot>();
            slot.animator = go.GetComponent<Animator>();
            slot.gatheringImage = Image(go, "Gathering");
            slot.slotImage = Image(go, "Slot");
            slot.lockedSprite = Child(go, "Locked");
            slot.isLocked = true;
            // Each slot gets three material sprites, three quantity texts and three collected
            // amounts set to 0, kept at matching indexes.
            for (int m = 0; m < 3; m++)
            {
                slot.collectableMaterialsSprites.Add(Image(go, "Material" + m));
                slot.collectableMaterialsQuantities.Add(Text(go, "Quantity" + m));
                slot.collectedMaterialsAmount.Add(0);
            }
            menu.menuSlots.Add(slot);
        }

        // The picker is named after its class, and the menu reaches it through selectAreaMenu.
        GameObject pickerObject = Child(menu.gameObject, typeof(TPicker).Name, typeof(Animator), typeof(TPicker));
        TPicker picker = pickerObject.GetComponent<TPicker>();
        menu.selectAreaMenu = picker;
        picker.animator = pickerObject.GetComponent<Animator>();
        picker.soundEffectsManager = menu.soundEffectsManager;
        picker.areasInfo.AddRange(areas);
        picker.pageNumberText = Text(pickerObject, "PageNumber");
        picker.turnPageLeftButton = Child(pickerObject, "TurnPageLeft");
        picker.turnPageRightButton = Child(pickerObject, "TurnPageRight");
        // The number of area slots is whatever amountPerPage holds on the component when it is
        // added.
        for (int i = 0; i < picker.amountPerPage; i++)
        {
            GameObject go = Child(pickerObject, "AreaSlot" + i, typeof(WoodcuttingAreaSlot));
            var slot = go.GetComponent<WoodcuttingAreaSlot>();
            slot.slotImage = Image(go, "Slot");
            slot.areaName = Text(go, "Name");
            slot.areaImage = Image(go, "Image");
            // Each area slot gets three material sprites, matching the three materials per area.
            for (int m = 0; m < 3; m++) slot.collectableMaterialSprites.Add(Image(go, "Material" + m));
            picker.areaSelectionSlots.Add(slot);
        }
        return menu;
    }
}
