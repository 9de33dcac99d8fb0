// Scene builder for CharacterSelectionScreen: the hero row, portrait, difficulty picker and the
// village systems button, from the game's own classes with the field values the scene file would hold.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the character selection screen from the game's own components. The shared menu parts come
/// from MapScene, and a CharacterSelectionScreenManager on their manager object is wired to them.
/// One button, and one description, is made for each entry of Heroes, in array order, followed by a
/// portrait, a difficulty picker and the village systems button. Build accepts an optional callback
/// that runs just before StartingScreenScene.Activate; BuildVillageSystems has that shape. With it,
/// the village systems overlay is attached in the same pass and wakes with the rest. The returned
/// Screen keeps the references tests drive.
/// </summary>
public static class CharacterSelectionScene
{
    /// <summary>The hero row: the Chef (always unlocked), then the other heroes (locked unless the save unlocks them).</summary>
    public static readonly CharacterClass[] Heroes = { CharacterClass.Chef, CharacterClass.Sculptor, CharacterClass.Seamstress, CharacterClass.Fisherman,
        CharacterClass.Lumberjack, CharacterClass.Farmer, CharacterClass.Blacksmith, CharacterClass.Alchemist };

    /// <summary>
    /// Handles the tests keep on the built screen. Build fills every field before it returns, and
    /// buttons follows the Heroes order.
    /// </summary>
    public class Screen
    {
        public CharacterSelectionScreenManager manager;
        public MapScene.MenuParts parts;
        public List<CharacterSelectButton> buttons = new List<CharacterSelectButton>();
        public DifficultySettingUI difficulty;
    }

    /// <summary>Builds the screen; <paramref name="villageSystems"/> fills in the village systems overlay, if given.</summary>
    public static Screen Build(System.Action<Screen> villageSystems = null)
    {
        // The active scene name is set before any object is built, so code that reads
        // GetActiveScene().name while the screen wakes up sees this screen's name.
        SceneManager.SetActiveSceneName("CharacterSelectionScreen");
        var screen = new Screen();
        // MapScene supplies the generic menu pieces (input, sounds, selector, transition, name
        // text, canvas), and the manager is added to their manager object so it shares them.
        screen.parts = MapScene.BuildMenuParts("CharacterSelectionScreenManager");
        CharacterSelectionScreenManager manager = screen.parts.managerObject.AddComponent<CharacterSelectionScreenManager>();
        screen.manager = manager;
        // Each of these fields points to an object already made by BuildMenuParts; none of them is
        // created here.
        manager.playerInput = screen.parts.playerInput;
        manager.soundEffectsManager = screen.parts.sounds;
        manager.buttonManager = screen.parts.buttonManager;
        manager.crosshairCursor = screen.parts.crosshair;
        manager.sceneTransitionManager = screen.parts.transition;
        manager.selector = screen.parts.selector;
        manager.characterName = screen.parts.nameText;

        GameObject canvas = screen.parts.canvas;
        // The Image and the Animator sit on one object, so the portrait picture and its animation
        // stay together.
        GameObject portrait = StartingScreenScene.Child(canvas, "Portrait", typeof(Image), typeof(Animator));
        manager.characterPortrait = portrait.GetComponent<Image>();
        manager.portraitAnimator = portrait.GetComponent<Animator>();

        // Buttons are placed under Content, which is a child of the ScrollRect's object. The
        // manager receives both the ScrollRect and the content RectTransform.
        GameObject scroll = StartingScreenScene.Child(canvas, "HeroScroll", typeof(RectTransform), typeof(ScrollRect));
        manager.scrollRect = scroll.GetComponent<ScrollRect>();
        GameObject content = StartingScreenScene.Child(scroll, "Content", typeof(RectTransform));
        manager.contentPanel = content.GetComponent<RectTransform>();
        // A single pass adds the button, the manager's button entry and the description for hero
        // i. Index i therefore matches across screen.buttons, manager.characterButtons and
        // manager.characterDescriptions.
        for (int i = 0; i < Heroes.Length; i++)
        {
            GameObject go = StartingScreenScene.Child(content, Heroes[i] + "Button", typeof(RectTransform), typeof(Animator), typeof(CharacterSelectButton));
            CharacterSelectButton button = go.GetComponent<CharacterSelectButton>();
            button.screenManager = manager;
            button.characterClass = Heroes[i];
            button.characterIndex = i;
            // Only index 0 (the Chef) is built unlocked. For example, the Sculptor at index 1 gets
            // isLocked = true.
            button.isLocked = i > 0;
            button.localizedCharacterName = MapScene.Text(Heroes[i].ToString());
            // The path comes from the enum name. For example, CharacterClass.Chef gives
            // "event:/SFX/UI/Character_Chef".
            button.characterSoundRefPath = "event:/SFX/UI/Character_" + Heroes[i];
            button.characterPortrait = new Sprite();
            button.animator = go.GetComponent<Animator>();
            button.characterSpriteImage = StartingScreenScene.Child(go, "Sprite", typeof(Image)).GetComponent<Image>();
            // The Locked child is the object the button uses as its locked marker; nothing here
            // sets whether it is active.
            button.lockedSprite = StartingScreenScene.Child(go, "Locked");
            screen.buttons.Add(button);
            manager.characterButtons.Add(button);
            // Descriptions are children of the canvas, not of the buttons. They are appended in
            // hero order, like the buttons.
            manager.characterDescriptions.Add(StartingScreenScene.Child(canvas, Heroes[i] + "Description"));
        }

        // The picker receives one localized string for each of its five difficulty names and
        // shares the screen's sound manager.
        GameObject difficulty = StartingScreenScene.Child(canvas, "Difficulty", typeof(DifficultySettingUI));
        screen.difficulty = difficulty.GetComponent<DifficultySettingUI>();
        screen.difficulty.soundEffectsManager = screen.parts.sounds;
        screen.difficulty.difficultyText = StartingScreenScene.Child(difficulty, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        screen.difficulty.explorerLocalizedString = MapScene.Text("Explorer");
        screen.difficulty.easyLocalizedString = MapScene.Text("Easy");
        screen.difficulty.normalLocalizedString = MapScene.Text("Normal");
        screen.difficulty.hardLocalizedString = MapScene.Text("Hard");
        screen.difficulty.malignousLocalizedString = MapScene.Text("Malignous");
        manager.difficultySettingUI = screen.difficulty;

        // The button is a bare object with no components. The manager only receives a reference to
        // it.
        manager.villageSystemsMenuButton = StartingScreenScene.Child(canvas, "VillageSystemsButton");
        // Runs after everything above is wired and before activation. If it is null, the screen is
        // built without the village systems overlay.
        villageSystems?.Invoke(screen);
        StartingScreenScene.Activate();
        return screen;
    }

    /// <summary>
    /// The village systems overlay: the menu with its two categories, food (kitchen grid of two cells, two
    /// plates) and blessings (gallery of two cells, two displays), both as shown inside this screen.
    /// The menus' databases are the shipped assets the game's managers load.
    /// </summary>
    public static void BuildVillageSystems(Screen screen)
    {
        // The overlay is built under the same canvas. Its menu object carries both the Animator
        // and the VillageSystemsMenu that uses it.
        GameObject canvas = screen.parts.canvas;
        GameObject menuObject = StartingScreenScene.Child(canvas, "VillageSystemsMenu", typeof(Animator), typeof(VillageSystemsMenu));
        VillageSystemsMenu menu = menuObject.GetComponent<VillageSystemsMenu>();
        menu.animator = menuObject.GetComponent<Animator>();
        menu.soundEffectsManager = screen.parts.sounds;
        menu.characterSelectScreenManager = screen.manager;
        menu.selector = StartingScreenScene.Child(menuObject, "Selector", typeof(Image));
        // optionIndex is read from options.Count before Add, so Food gets 0 and Blessings gets 1.
        foreach (string label in new[] { "Food", "Blessings" })
        {
            UIOption option = StartingScreenScene.Child(menuObject, label, typeof(TextMeshProUGUI), typeof(UIOption)).GetComponent<UIOption>();
            option.optionText = option.GetComponent<TextMeshProUGUI>();
            option.menuManager = menu;
            option.optionIndex = menu.options.Count;
            menu.options.Add(option);
        }

        // The food submenu is marked as shown inside this screen. It shares the screen's
        // notification panel and sounds.
        FoodSystemMenu food = SubMenu<FoodSystemMenu>(menuObject, "FoodSystemMenu");
        food.isInsideCharacterSelectionScreen = true;
        food.notificationPanel = screen.parts.notificationPanel;
        food.soundEffectsManager = screen.parts.sounds;
        // The recipe database is loaded by its Resources path. If nothing is found at that path,
        // Resources.Load returns null.
        food.foodRecipeDatabase = Resources.Load<FoodRecipeDatabase>("FoodSystem/FoodRecipeDatabase");
        GameObject newRecipe = StartingScreenScene.Child(food.gameObject, "NewRecipeMenu", typeof(Animator), typeof(NewRecipeMenu));
        food.newRecipeMenu = newRecipe.GetComponent<NewRecipeMenu>();
        food.newRecipeMenu.animator = newRecipe.GetComponent<Animator>();
        food.pageNumberText = Text(food.gameObject, "Page");
        food.selectedFoodRecipeName = Text(food.gameObject, "RecipeName");
        food.selectedFoodRecipeDescription = Text(food.gameObject, "RecipeDescription");
        food.confirmButtonText = Text(food.gameObject, "Confirm");
        food.turnPageLeftButton = StartingScreenScene.Child(food.gameObject, "PageLeft");
        food.turnPageRightButton = StartingScreenScene.Child(food.gameObject, "PageRight");
        food.selectLocalizedString = MapScene.Text("Select");
        food.removeLocalizedString = MapScene.Text("Remove");
        food.noAvailableSlotsNotification = MapScene.Text("NoAvailableSlots");
        food.cookFirstNotification = MapScene.Text("CookFirst");
        // Each pass adds one kitchen cell and one plate, so kitchenMenuSlots and plateSlots each
        // end with two entries at matching indices.
        for (int i = 0; i < 2; i++)
        {
            KitchenMenuSlot cell = StartingScreenScene.Child(food.gameObject, "Kitchen" + i, typeof(KitchenMenuSlot)).GetComponent<KitchenMenuSlot>();
            cell.slotImage = Image(cell.gameObject, "Slot");
            cell.foodRecipeImage = Image(cell.gameObject, "Recipe");
            cell.lockedSprite = StartingScreenScene.Child(cell.gameObject, "Locked");
            food.kitchenMenuSlots.Add(cell);
            FoodSystemSlot plate = StartingScreenScene.Child(food.gameObject, "Plate" + i, typeof(FoodSystemSlot)).GetComponent<FoodSystemSlot>();
            plate.slotImage = Image(plate.gameObject, "Slot");
            plate.foodRecipeImage = Image(plate.gameObject, "Recipe");
            plate.selectedArrow = StartingScreenScene.Child(plate.gameObject, "Arrow");
            food.plateSlots.Add(plate);
        }

        // The blessing submenu is built like the food one. It has statue fields in place of recipe
        // fields, and neither of the two food notification strings.
        BlessingSystemMenu blessings = SubMenu<BlessingSystemMenu>(menuObject, "BlessingSystemMenu");
        blessings.isInsideCharacterSelectionScreen = true;
        blessings.notificationPanel = screen.parts.notificationPanel;
        blessings.soundEffectsManager = screen.parts.sounds;
        blessings.blessingStatueDatabase = Resources.Load<BlessingStatueDatabase>("BlessingSystem/BlessingStatueDatabase");
        GameObject newStatue = StartingScreenScene.Child(blessings.gameObject, "NewStatueMenu", typeof(Animator), typeof(NewStatueMenu));
        blessings.newStatueMenu = newStatue.GetComponent<NewStatueMenu>();
        blessings.newStatueMenu.animator = newStatue.GetComponent<Animator>();
        blessings.pageNumberText = Text(blessings.gameObject, "Page");
        blessings.selectedStatueName = Text(blessings.gameObject, "StatueName");
        blessings.selectedStatueDescription = Text(blessings.gameObject, "StatueDescription");
        blessings.confirmButtonText = Text(blessings.gameObject, "Confirm");
        blessings.turnPageLeftButton = StartingScreenScene.Child(blessings.gameObject, "PageLeft");
        blessings.turnPageRightButton = StartingScreenScene.Child(blessings.gameObject, "PageRight");
        blessings.selectLocalizedString = MapScene.Text("Select");
        blessings.removeLocalizedString = MapScene.Text("Remove");
        // Two gallery cells and two displays are made, interleaved like the kitchen cells and
        // plates.
        for (int i = 0; i < 2; i++)
        {
            GalleryMenuSlot cell = StartingScreenScene.Child(blessings.gameObject, "Gallery" + i, typeof(GalleryMenuSlot)).GetComponent<GalleryMenuSlot>();
            cell.slotImage = Image(cell.gameObject, "Slot");
            cell.statueImage = Image(cell.gameObject, "Statue");
            cell.lockedSprite = StartingScreenScene.Child(cell.gameObject, "Locked");
            blessings.galleryMenuSlots.Add(cell);
            BlessingSystemSlot display = StartingScreenScene.Child(blessings.gameObject, "Display" + i, typeof(BlessingSystemSlot)).GetComponent<BlessingSystemSlot>();
            display.slotImage = Image(display.gameObject, "Slot");
            display.statueImage = Image(display.gameObject, "Statue");
            display.selectedArrow = StartingScreenScene.Child(display.gameObject, "Arrow");
            blessings.displaySlots.Add(display);
        }

        // Submenus are added in the same order as the options above, Food then Blessings.
        menu.subMenus.Add(food);
        menu.subMenus.Add(blessings);
        // The menu object is switched off once its children are built, so the overlay is inactive
        // until something turns it on.
        menuObject.SetActive(false);
        screen.manager.villageSystemsMenu = menu;
    }

    /// <summary>
    /// Makes a child holding an Animator and the submenu component T, then wires the animator and
    /// an OutOfContextOverlay child into it. The food and blessing submenus both use it.
    /// </summary>
    static T SubMenu<T>(GameObject parent, string name) where T : BuildingSubMenu
    {
        GameObject go = StartingScreenScene.Child(parent, name, typeof(Animator), typeof(T));
        T subMenu = go.GetComponent<T>();
        subMenu.animator = go.GetComponent<Animator>();
        subMenu.outOfContextOverlay = StartingScreenScene.Child(go, "OutOfContextOverlay");
        return subMenu;
    }

    /// <summary>
    /// Each helper adds a named child with a single component and returns that component, so the
    /// wiring above fits on one line.
    /// </summary>
    static TextMeshProUGUI Text(GameObject parent, string name) => StartingScreenScene.Child(parent, name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
    static Image Image(GameObject parent, string name) => StartingScreenScene.Child(parent, name, typeof(Image)).GetComponent<Image>();
}
