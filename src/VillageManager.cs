using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using TMPro;
using Steamworks;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

/// <summary>
/// Runs the village hub: routes Input System callbacks to the world selector, the building upgrade
/// UI, its sub-menu, the mail system and tutorials, and spends gold and materials on upgrades. Most
/// handlers return early while isChangingScene or isUpgradingInProgress is set, so no input reaches
/// the UI during a scene fade or a building upgrade.
/// </summary>
public class VillageManager : MonoBehaviour
{
    //UI STUFF
    public VillageUIManager villageUIManager;
    public GameObject selector;

    //UPGRADING STUFF
    public Camera selectedBuildingCamera;

    //LIST OF THE BUILDINGS
    public List<VillageBuilding> buildings = new List<VillageBuilding>();
    private BuildingSubMenu currentBuildingSubMenu;

    //SCENE TRANSITION MANAGER
    public SceneTransitionManager sceneTransitionManager;
    public UIButtonManager buttonManager;
    public CrosshairUI crosshairCursor;
    public string currentControlScheme;
    private bool ignoreFirstUpdateControlScheme = true;

    //HOVER SOUND EFFECT
    private float elapsedTime = 0;
    private bool alreadyChecked = false;

    //SUB MENU CONTROL
    [SerializeField] private bool isControllingSubMenu = false;
    

    //NOTIFICATION STATUS
    private bool isTutorialActive = false;
    private bool isMailSystemActive = false;

    //SELECTOR
    private int currentIndex = -1;

    //CHANGE SCENE STATUS
    private bool isChangingScene = false;
    private bool isUpgradingInProgress = false;
    private bool isBuildingUpgradeOpen = false;
    private bool isLevelListOpen = false;

    //KEEPING TRACK OF THE IMPUTS
    private bool alreadyMovedHorizontal = false;
    private bool alreadyMovedVertical = false;
    private bool alreadyScrolledHorizontal = false;
    private bool alreadyScrolledVertical = false;
    private bool isScrolling = false;


    //PLAYER INPUT STUFF
    public PlayerInput playerInput;

    //RECOURCE MANAGER
    public VillageMaterialInventory materialInventory;

    //SOUND EFFECTS MANAGER
    public SoundEffectsManager soundEffectsManager;

    //MAIL
    public Mailbox mailbox;

    //NOTIFICATIONS
    public LocalizedString noGoldNotification;
    public LocalizedString noMaterialNotification;

    //TUTORIALS
    public GameObject firstVillagetutorialPrefab;
    private TutorialInGameUIManager currentTutorial;

    private void Start()
    {
        //SAVE/LOAD
        SaveStateManager.instance.LoadBuildingUnlocks();

        //TEMPORAL FIX FOR BREADED TILAPIA
        CheckBreadedTilapia();

        //Discover the first mail
        SaveStateManager.instance.DiscoverNews(0);

        //START MENU MUSIC
        MenuMusicManager.instance.StartMenuMusic();

        //RESTART THE SELECTOR
        currentIndex = -1;

        //SET SELECTED BUILDING IN THE VILLAGE SCENE
        SetSelectedBuilding(0);

        //CONFIGURE INVENTORY
        villageUIManager.InitializeInventory();

        //INITIALIZE UI ADAPTABILITY
        buttonManager.AdaptUIForControlScheme(GameplayManager.instance.lastScreenControlScheme);
        // The control scheme is restored from the previous screen, so prompts are correct before
        // any input arrives.
        crosshairCursor.AdaptForControlScheme(GameplayManager.instance.lastScreenControlScheme);
        currentControlScheme = GameplayManager.instance.lastScreenControlScheme;

        //RESET CONTROLLER EVENT
        GameplayManager.instance.ResetNewContentUnlockEvent();

        //UPDATE GOLD CURRENCY
        int currencyAmount = GameplayManager.instance.GetGoldAmount();
        villageUIManager.UpdateGoldAmount(currencyAmount);
    }
    private void Update()
    {
        // The first-visit upgrade tutorial is checked only once, about 2 seconds after the scene
        // starts. The tutorial is marked as seen as soon as it opens, so it is not shown again on
        // later visits.
        if (alreadyChecked == false)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > 2)
            {
                if (SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.VillageUpgrade) == false)
                {
                    OpenTutorial(firstVillagetutorialPrefab);
                    SaveStateManager.instance.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
                }

                alreadyChecked = true;
            }
        }
    }
    public void SetSelectedBuilding(int index)
    {
        //RETURN IF THE BUILDING IS BEING UPGRADED
        if (isBuildingUpgradeOpen)
        {
            return;
        }

        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        //ACTIVATE SELECTOR
        selector.SetActive(true);

        //RETURN IF IT'S THE SAME INDEX
        if (currentIndex == index)
        {
            return;
        }

        //CHANGE SELECTOR FROM INITIAL POS
        if (currentIndex == -1) currentIndex = 0;

        //SAVE CURRENT INDEX
        currentIndex = index;

        //CHANGE SELECTOR POSITION
        selector.transform.position = buildings[currentIndex].selectorPosition.position;

        //CHANGE THE CURRENT BUILDING SUB MENU
        currentBuildingSubMenu = buildings[currentIndex].buildingSubMenu;

        //INITIALIZED/REOPEN
        if (currentBuildingSubMenu != null)
        {
            currentBuildingSubMenu.InitializeSubMenu();
        }
        
    }

    public void RemoveSelection()
    {
        if (isBuildingUpgradeOpen)
        {
            return;
        }

        if(selector != null)
        {
            selector.SetActive(false);
        }

    }


    public void OnNavigateUI(InputAction.CallbackContext context)
    {

        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        Vector2 input = context.ReadValue<Vector2>();

        //Horizontal
        if (alreadyMovedHorizontal == false)
        {
            if (input.x >= 0.5)
            {
                MoveSelectorRight();
                alreadyMovedHorizontal = true;
            }
            else if (input.x <= -0.5)
            {
                MoveSelectorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if (input.x < 0.5 && input.x > -0.5f)
            {
                alreadyMovedHorizontal = false;
            }
        }

        //Vertical
        if (alreadyMovedVertical == false)
        {

            if (input.y >= 0.5)
            {
                MoveSelectorUp();
                alreadyMovedVertical = true;
            }
            else if (input.y <= -0.5)
            {
                MoveSelectorDown();
                alreadyMovedVertical = true;
            }
        }
        else
        {
            if (input.y < 0.5 && input.y > -0.5f)
            {
                alreadyMovedVertical = false;
            }
        }
    }

    public void OnScrollUI(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        Vector2 input = context.ReadValue<Vector2>();

        //Horizontal
        if (alreadyScrolledHorizontal == false)
        {
            if (input.x >= 0.5f)
            {
                ScrollSelectorRight();
                alreadyScrolledHorizontal = true;
            }
            else if (input.x <= -0.5f)
            {
                ScrollSelectorLeft();
                alreadyScrolledHorizontal = true;
            }
        }
        else
        {
            if (input.x < 0.5 && input.x > -0.5f)
            {
                alreadyScrolledHorizontal = false;
            }
        }

        //Vertical
        if (isScrolling == false)
        {

            if (input.y >= 0.5f)
            {
                ScrollSelectorUp();
                isScrolling = true;
            }
            else if (input.y <= -0.5f)
            {
                ScrollSelectorDown();
                isScrolling = true;
            }
        }
        else
        {
            // Both the deadzone test here and CancelScroll clear isScrolling.
            if (input.y < 0.5 && input.y > -0.5f)
            {
                CancelScroll();
                isScrolling = false;
            }
        }

    }
    /// <summary>
    /// Only the mail system has a scroll that needs cancelling. For any other state this method
    /// just clears the latch.
    /// </summary>
    public virtual void CancelScroll()
    {
        if (isMailSystemActive)
        {
            villageUIManager.mailSystemUI.CancelScroll();
        }

        isScrolling = false;
    }

    //TUTORIAL
    public void OpenTutorial(GameObject tutorial)
    {
        // The tutorial is parented under the UI manager so it renders on the village canvas. It
        // gets a back-reference so it can call TutorialClosed when it is dismissed.
        currentTutorial = Instantiate(tutorial, villageUIManager.transform).GetComponent<TutorialInGameUIManager>();
        currentTutorial.villageManager = this;
        isTutorialActive = true;
    }

    public void TutorialClosed()
    {
        isTutorialActive = false;
        currentTutorial = null;
    }

    //MAIL
    public bool CheckIfThereIsAnyUnreadMail()
    {
        return villageUIManager.mailSystemUI.IsThereAnyUnreadMail();
    }

    public void OpenMailSystem()
    {
        villageUIManager.mailSystemUI.ShowMenu();
        isMailSystemActive = true;
    }
    public void CloseMailSystem()
    {
        villageUIManager.mailSystemUI.HideMenu();
        isMailSystemActive = false;
    }

    public void CheckNewMail()
    {
        if(villageUIManager.mailSystemUI.IsThereAnyUnreadMail() == true)
        {
            mailbox.ShowNewMail();
        }
    }

    public void HideNewMail()
    {
        mailbox.HideNewMail();
    }

    public void OnSwapContext(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }
        //INTERACTIONS WITH THE SUBMENUS OF THE BUILDING
        if (currentBuildingSubMenu != null && context.performed)
        {
            //CHANGE FROM BUILDING UPGRADE UI TO BUILDING SUB MENU
            if (isBuildingUpgradeOpen == true)
            {

                //SET IS CONTROLLING BUILDING SUB MENU TO FALSE
                if (isControllingSubMenu == true)
                {
                    //TURN OFF INTERACTIVE BUILDING SUBMENU
                    currentBuildingSubMenu.DeactivateSubMenu();
                    villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                    currentBuildingSubMenu.ToggleOutOfContextOverlay(true);
                    isControllingSubMenu = false;
                }

                //SET IS CONTROLLING BUILDING SUB MENU TO TRUE
                else
                {
                    //TURN ON INTERACTIVE BUILDING SUBMENU AND OVERLAY FOR OUT OF CONTEXT UI
                    currentBuildingSubMenu.ActivateSubMenu();
                    villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(true);
                    currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
                    isControllingSubMenu = true;
                }
            }
        }
    }

    public void OnSelectUI(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        // Tutorial and mail take priority over building actions, so Select does nothing to a
        // building while either is open.
        if (context.performed)
        {

            //RETURN IF ANY NOTIFICATION IS OPEN
            if (isTutorialActive)
            {
                return;
            }

            if (isMailSystemActive)
            {
                return;
            }

            if (isBuildingUpgradeOpen)
            {
                //UPDATE SELECTED BUILDING SUBUMENU OPTION
                if(isControllingSubMenu)
                {
                    currentBuildingSubMenu.OnSelectUI();
                }
                //UPGRADE BUILDING
                else
                {
                    UpgradeSelectedBuilding();
                }       
            }
            else
            {
                //OPEN MAIL
                if (buildings[currentIndex].GetComponent<Mailbox>())
                {
                    OpenMailSystem();
                }
                else
                {
                    ShowBuildingUpgradeUI(true);
                }                
            }


        }       
    }

    public void OnGoBack(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        // Back is unwound from the innermost layer outwards: tutorial, mail, sub-menu, level list,
        // upgrade UI, and finally leaving the scene.
        if (context.performed)
        {
            if (isTutorialActive)
            {
                currentTutorial.OnCancel(context);
                return;
            }

            // The mail UI closes itself through OnCancel, so only the flag is cleared here.
            // CloseMailSystem is not called.
            if (isMailSystemActive)
            {
                villageUIManager.mailSystemUI.OnCancel(context);               
                isMailSystemActive = false;
                return;

            }

            //GO BACK ACTIONS SELECTING STAGE
            if (isBuildingUpgradeOpen)
            {
                //BACK TO NAVIGATION
                if(isControllingSubMenu)
                {
                    currentBuildingSubMenu.OnGoBack();
                }
                else
                {
                    // isLevelListOpen is kept in step with every ToggleBuildingLevelList call. If
                    // the flag were left stale, the next Back would reopen the list instead of
                    // closing it.
                    if(isLevelListOpen)
                    {
                        villageUIManager.ToggleBuildingLevelList();
                        isLevelListOpen = false;
                    }
                    else
                    {
                        //CLOSE BUILDING UPGRADE UI
                        HideBuildingUpgradeUI();
                    }
                    
                }
            }
            else
            {
                //GO TO AREA SELECTION
                GoBack();
            }
        }
    }

    public void OnSpecialAction(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            materialInventory.ToggleInventory();
        }
    }

    public void OnSwapMenu(InputAction.CallbackContext context)
    {

        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        //SWAP FROM INTERACTIVE BUILDING SUB MENU TO OUT OF CONTEXT BUILDING SUB MENU
        if(isBuildingUpgradeOpen)
        {
            //CHANGE FROM INTERACTIVE BUILDING SUB MENU TO OUT OF CONTEXT BUILDING SUB MENU
            if (isControllingSubMenu == true)
            {
                //SET OUT OF CONTEXT + TURN ON BUILDINGS UI
                isControllingSubMenu = false;
                currentBuildingSubMenu.ToggleOutOfContextOverlay(true);
                currentBuildingSubMenu.DeactivateSubMenu();
                villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
            }

            //CHANGE FROM OUT OF CONTEXT BUILDING SUB MENU TO INTERACTIVE BUILDING SUB MENU
            else
            {
                //TURN ON INTERACTIVE BUILDING SUBMENU
                if(currentBuildingSubMenu != null)
                {
                    currentBuildingSubMenu.ActivateSubMenu();
                    currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
                    villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(true);
                    isControllingSubMenu = true;
                }              
            }
        }
    }

    public void MoveSelectorLeft()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if(isBuildingUpgradeOpen)
        {
            //LEFT UI COMMANDS
            if (isControllingSubMenu == true)
            {
                currentBuildingSubMenu.MoveSelectorLeft();
            }
        }
        else
        {
            //LEFT WORLD COMMANDS
            if (buildings[currentIndex].navigationHelper != null)
            {
                VillageBuilding nextBuilding = buildings[currentIndex].navigationHelper.GetBuildingToTheLeft();

                if (nextBuilding != null && nextBuilding.cannotBeSelected == false)
                {

                    //AUDIO
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

                    // buildingIndex must match the building's position in the buildings list,
                    // because SetSelectedBuilding indexes the list with it.
                    SetSelectedBuilding(nextBuilding.buildingIndex);
                }
            }
            else
            {
                //AUDIO
                soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

                //RETURN TO THE OTHER SIDE
                if (currentIndex - 1 < 0)
                {
                    // Setting currentIndex to buildings.Count makes the loop below start at the
                    // last building, which wraps left from index 0 to the far end. If every
                    // building to the left is unselectable, the loop ends without a selection and
                    // currentIndex keeps this out-of-range value, so the next
                    // buildings[currentIndex] lookup would throw.
                    currentIndex = buildings.Count;
                }

                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    if (buildings[i].cannotBeSelected == false)
                    {
                        SetSelectedBuilding(i);
                        break;
                    }
                }
            }
        }
    }

    public void MoveSelectorRight()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (isBuildingUpgradeOpen)
        {
            //RIGHT UI COMMANDS
            if (isControllingSubMenu)
            {
                currentBuildingSubMenu.MoveSelectorRight();
            }
        }
        else
        {
            // Right, Up and Down go to the mail cursor while mail is open, but Left has no such
            // branch. While mail is open, Left still moves the world selector.
            if(isMailSystemActive)
            {
                villageUIManager.mailSystemUI.MoveCursorRight();
            }
            else
            {
                //RIGHT WORLD COMMANDS
                if (buildings[currentIndex].navigationHelper != null)
                {
                    VillageBuilding nextBuilding = buildings[currentIndex].navigationHelper.GetBuildingToTheRight();

                    if (nextBuilding != null && nextBuilding.cannotBeSelected == false)
                    {
                        //AUDIO
                        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

                        SetSelectedBuilding(nextBuilding.buildingIndex);
                    }
                }
                else
                {
                    //AUDIO
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

                    //RETURN TO THE OTHER SIDE
                    if (currentIndex + 1 >= buildings.Count)
                    {
                        // Setting currentIndex to -1 makes the loop start at index 0, which wraps
                        // right from the last building. If no building to the right can be
                        // selected, currentIndex stays at -1 and the next buildings[currentIndex]
                        // lookup would throw.
                        currentIndex = -1;
                    }

                    for (int i = currentIndex + 1; i < buildings.Count; i++)
                    {
                        if (buildings[i].cannotBeSelected == false)
                        {
                            SetSelectedBuilding(i);
                            break;
                        }
                    }
                }
            }           
        }

    }

    public void MoveSelectorUp()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (isBuildingUpgradeOpen)
        {
            //UP UI COMMANDS
            if (isControllingSubMenu == true)
            {
                currentBuildingSubMenu.MoveSelectorUp();
            }
        }
        else
        {
            if (isMailSystemActive)
            {
                villageUIManager.mailSystemUI.MoveCursorUp();
            }
            else
            {
                //UP WORLD COMMANDS
                if (buildings[currentIndex].navigationHelper != null)
                {
                    VillageBuilding nextBuilding = buildings[currentIndex].navigationHelper.GetBuildingAbove();

                    if (nextBuilding != null && nextBuilding.cannotBeSelected == false)
                    {
                        //AUDIO
                        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

                        SetSelectedBuilding(nextBuilding.buildingIndex);
                    }
                }
            }
        }
    }

    public void MoveSelectorDown()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (isBuildingUpgradeOpen)
        {
            //DOWN UI COMMANDS
            if (isControllingSubMenu == true)
            {
                currentBuildingSubMenu.MoveSelectorDown();
            }
        }
        else
        {
            if (isMailSystemActive)
            {
                villageUIManager.mailSystemUI.MoveCursorDown();
            }
            else
            {
                //DOWN WORLD COMMANDS
                if (buildings[currentIndex].navigationHelper != null)
                {
                    VillageBuilding nextBuilding = buildings[currentIndex].navigationHelper.GetBuildingBelow();

                    if (nextBuilding != null && nextBuilding.cannotBeSelected == false)
                    {
                        //AUDIO
                        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

                        SetSelectedBuilding(nextBuilding.buildingIndex);
                    }
                }
            }

        }
    }

    public void ScrollSelectorLeft()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        materialInventory.TurnPageLeft();
    }
    public void ScrollSelectorRight()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        materialInventory.TurnPageRight();
    }
    public void ScrollSelectorUp()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if(isMailSystemActive)
        {
            villageUIManager.mailSystemUI.ScrollUp();
        }
    }
    public void ScrollSelectorDown()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (isMailSystemActive)
        {
            villageUIManager.mailSystemUI.ScrollDown();
        }
    }

    public void OnLeftTriggerPressed(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //TRY TO SCROLL TUTORIAL
            if(isTutorialActive)
            {
                currentTutorial.OnTurnPageLeft(context);
                return;
            }

            //SCROLLING OF THE NEWS SYSTEM
            if(isMailSystemActive)
            {
                //TURN PAGE LEFT IN THE MENU SYSTEM
                villageUIManager.mailSystemUI.ChangeCurrentMenuSelectedLeft();
                return;
            }

            //SCROLLING OF THE SUB-MENU IF IT IS OPEN AND THE USER IS CONTROLLING IT
            if(isBuildingUpgradeOpen && isControllingSubMenu == true)
            {
                currentBuildingSubMenu.OnLeftTriggerPressed();
            }
        }
    }

    public void OnRightTriggerPressed(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //TRY TO SCROLL TUTORIAL
            if (isTutorialActive)
            {
                currentTutorial.OnTurnPageRight(context);
                return;
            }

            //SCROLLING OF THE NEWS SYSTEM
            if (isMailSystemActive)
            {
                //TURN PAGE RIGHT IN THE MENU SYSTEM
                villageUIManager.mailSystemUI.ChangeCurrentMenuSelectedRight();
                return;
            }

            //SCROLLING OF THE SUB-MENU IF IT IS OPEN AND THE USER IS CONTROLLING IT
            if (isBuildingUpgradeOpen && isControllingSubMenu == true)
            {
                currentBuildingSubMenu.OnRightTriggerPressed();
            }
        }
    }

    //BUMPERS
    public virtual void OnRightBumperPressed(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //SCROLLING OF THE SUB-MENU IF IT IS OPEN AND THE USER IS CONTROLLING IT
            if (isBuildingUpgradeOpen && isControllingSubMenu == true)
            {
                currentBuildingSubMenu.OnRightBumperPressed();
            }
        }
    }

    public virtual void OnLeftBumperPressed(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //SCROLLING OF THE LEVEL LIST
            if (isBuildingUpgradeOpen && isControllingSubMenu == false)
            {
                villageUIManager.ToggleBuildingLevelList();
                isLevelListOpen = !isLevelListOpen;
            }
        }
    }
    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //TRY TO SCROLL TUTORIAL
            if (isTutorialActive)
            {
                currentTutorial.OnTurnPageLeft(context);
                return;
            }

            //SCROLLING OF THE NEWS SYSTEM
            if (isMailSystemActive)
            {
                //TURN PAGE LEFT IN THE NEWS SYSTEM
                villageUIManager.mailSystemUI.TurnPageLeft();
                return;
            }

            //SCROLLING OF THE SUB-MENU IF IT IS OPEN AND THE USER IS CONTROLLING IT
            if (isBuildingUpgradeOpen && isControllingSubMenu == true)
            {
                currentBuildingSubMenu.TurnPageLeft();
            }
        }
    }

    public void OnTurnPageRight(InputAction.CallbackContext context)
    {

        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        if (context.performed)
        {
            //TRY TO SCROLL TUTORIAL
            if (isTutorialActive)
            {
                currentTutorial.OnTurnPageRight(context);
                return;
            }

            //SCROLLING OF THE MAIL SYSTEM
            if (isMailSystemActive)
            {
                //TURN PAGE RIGHT IN THE MAIL SYSTEM
                villageUIManager.mailSystemUI.TurnPageRight();
                return;
            }

            //SCROLLING OF THE SUB-MENU IF IT IS OPEN AND THE USER IS CONTROLLING IT
            if (isBuildingUpgradeOpen && isControllingSubMenu == true)
            {
                currentBuildingSubMenu.TurnPageRight();
            }
        }
    }

    public void UpdateControlScheme()
    {
        //RETURN FROM FIRST UPDATE
        if (ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        // The scheme is stored on GameplayManager so the next screen starts with the same button
        // prompts.
        currentControlScheme = playerInput.currentControlScheme;

        //SAVE CONTROL SCHEME
        GameplayManager.instance.lastScreenControlScheme = currentControlScheme;

        //UPDATE UI BASED ON CONTROL SCHEMES
        buttonManager.AdaptUIForControlScheme(currentControlScheme);
        crosshairCursor.AdaptForControlScheme(currentControlScheme);

        //UPDATE THE INTERACTIVE SUB MENU VISIBILITY
        if (currentControlScheme == "Gamepad")
        {
            if (isBuildingUpgradeOpen)
            {
                //CHANGE FROM OUT OF CONTEXT BUILDING SUB MENU TO INTERACTIVE BUILDING SUB MENU
                if (isControllingSubMenu == true)
                {
                    villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(true);
                    if(currentBuildingSubMenu != null)
                    {
                        currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
                    }                    
                }
                else
                {
                    villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                }
            }
        }
        else
        {
            villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);

            if(currentBuildingSubMenu != null)
            {
                currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
            }     
        }
    }

    //MATERIAL INVENTORY FUNCTIONS

    public List<MaterialInfo> GetMaterialsInInventory()
    {
        return (materialInventory.GetMaterialsInInventory());
    }

    public List<int> GetMaterialsAmountInInventory()
    {
        return (materialInventory.GetMaterialsAmountInInventory());
    }

    //UI FUNCTIONS
    public void ShowBuildingUpgradeUI(bool isSelectedByGamepad)
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        // Buildings flagged doesNotUpgrade never open the upgrade UI and play no sound.
        if (buildings[currentIndex].doesNotUpgrade == true)
        {
            return;
        }

        //CHANGE ACTUAL BUILDING SUB MENU
        currentBuildingSubMenu = buildings[currentIndex].buildingSubMenu;

        //SET CAMERA POSITION
        isBuildingUpgradeOpen = true;
        // Only x and y follow the focal point. The camera keeps its own z depth.
        selectedBuildingCamera.transform.position = new Vector3(buildings[currentIndex].cameraFocalPoint.position.x,
                                                                buildings[currentIndex].cameraFocalPoint.position.y,
                                                                selectedBuildingCamera.transform.position.z);

        //SHOW UI
        villageUIManager.ShowBuildingUpgradeUI(buildings[currentIndex].buildingInfo, buildings[currentIndex].currentBuildingLevel);

        //TRY TO SHOW  TUTORIAL
        buildings[currentIndex].CheckTutorials();

        
        //PROPORCIONALLY OPEN THE SUBMENUS
        if (currentBuildingSubMenu != null)
        {
            //RESET INTERACTIVE BUILDING SUB MENU
            currentBuildingSubMenu.InitializeSubMenu();
            currentBuildingSubMenu.gameObject.SetActive(true);
            currentBuildingSubMenu.OpenMenu();

            //CHANGE FROM OUT OF CONTEXT BUILDING SUB MENU TO INTERACTIVE BUILDING SUB MENU
            if (currentControlScheme == "Gamepad")
            {
                villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                currentBuildingSubMenu.ToggleOutOfContextOverlay(true);
            }
            else
            {
                villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
            }

            //PLAY BUILDING SPECIFIC SOUND
            if (isSelectedByGamepad == false)
            {
                currentBuildingSubMenu.PlayOpeningSound();
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/Building_Select");
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Building_Select");
        }
    }

    public void HideBuildingUpgradeUI()
    {
        //HIDE UI
        isBuildingUpgradeOpen = false;
        villageUIManager.HideBuildingUpgradeUI();

        //CLOSE SUB MENU
        if (currentBuildingSubMenu != null)
        {
            currentBuildingSubMenu.CloseMenu();

            //CHANGE FROM INTERACTIVE BUILDING SUB MENU TO OUT OF CONTEXT BUILDING SUB MENU
            if (currentControlScheme == "Gamepad")
            {
                villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                currentBuildingSubMenu.ToggleOutOfContextOverlay(true);
            }
            else
            {
                villageUIManager.ToggleBuildingUpgradeUIOutOfContextOverlay(false);
                currentBuildingSubMenu.ToggleOutOfContextOverlay(false);
            }
        }

        //TURN OFF CONTEXT
        isControllingSubMenu = false;
    }

    public void UpgradeSelectedBuilding()
    {
        //RETURN IF THE BUILDING IS UNAVAILABLE
        if(buildings[currentIndex].isUnavailable == true)
        {
            return;
        }

        //CHECK IF THERE ARE ENOUGH RESOURCES FOR UPGRADE
        int buildingLevelIndex = buildings[currentIndex].currentBuildingLevel;
        // currentBuildingLevel indexes levelInfo directly, so the entry at the current level holds
        // the cost of the next upgrade. levelInfo must contain an entry for every level an upgrade
        // can be started from.
        BuildingLevelInfo levelInfo = buildings[currentIndex].buildingInfo.levelInfo[buildingLevelIndex];

        //CHECK IF THERE IS ENOUGH GOLD OR MATERIALS FOR LEVEL UP
        if (GameplayManager.instance.GetGoldAmount() < levelInfo.nextLevelUpgradeCost)
        {
            //SHOW NOTIFICATION OF MISSING GOLD
            villageUIManager.ShowNotification(noGoldNotification.GetLocalizedString(), true);
            return;
        }

        // Material amounts are read from the save state, not from the inventory UI, so the check
        // uses persisted counts.
        for (int i = 0; i < levelInfo.materialsForLevelUp.Count; i++)
        {
            if(SaveStateManager.instance.LoadMaterialAmount(levelInfo.materialsForLevelUp[i].materialInfo.materialID) < levelInfo.materialsForLevelUp[i].amount)
            {

                //SHOW NOTIFICATION OF MISSING MATERIAL
                villageUIManager.ShowNotification(noMaterialNotification.GetLocalizedString(), true);
                return;
            }
        }

        GameplayManager.instance.DecreaseGoldAmount(levelInfo.nextLevelUpgradeCost);
        villageUIManager.UpdateGoldAmount(GameplayManager.instance.GetGoldAmount());
        foreach (UpgradeMaterialInfo matInfo in levelInfo.materialsForLevelUp)
        {
            // Example: with 7 stored and a cost of 3, 4 is saved and shown. The earlier check
            // keeps this value from going below zero.
            int matAmount = SaveStateManager.instance.LoadMaterialAmount(matInfo.materialInfo.materialID) - matInfo.amount;
            SaveStateManager.instance.SaveMaterialInfo(matInfo.materialInfo.materialID, matAmount);

            //UPDATE MATERIAL USER INTERFACE
            villageUIManager.UpdateMaterialAmount(matInfo.materialInfo.materialID, matAmount);
        }

        //SAVE DATA
        SaveStateManager.instance.SaveGold();

        //HIDE UI
        isBuildingUpgradeOpen = false;
        // isUpgradingInProgress blocks all input until the building calls UpgradeFinished. Without
        // that call, the screen stays locked.
        isUpgradingInProgress = true;
        villageUIManager.HideBuildingUpgradeUI();

        //CLOSE SUB MENU
        if (currentBuildingSubMenu != null)
        {
            currentBuildingSubMenu.CloseMenu();
        }

        //INITIALIZATE BUILDING UPGRADE
        buildings[currentIndex].StartBuildUpgrade();
    }

    //AUDIO
    public void PlayHoverSound()
    {
        // Hover sounds are muted while the upgrade UI is open or an upgrade is running.
        if(isBuildingUpgradeOpen == false && isUpgradingInProgress == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
        }      
    }

    public void UpgradeFinished()
    {
        isUpgradingInProgress = false;
    }

    public bool IsChangingScene()
    {
        return isChangingScene;
    }

    //SCENE MANAGEMENT
    public void GoBack()
    {
        //RETURN IF THE SCENE IS CHANGING
        if (isChangingScene || isUpgradingInProgress)
        {
            return;
        }

        // The sub-menu is closed before the fade so it does not stay visible during the
        // transition.
        if (currentBuildingSubMenu != null)
        {
            currentBuildingSubMenu.CloseMenu();
        }

        //CHANGE SCENE
        StartCoroutine(GoBackToAreaSelection());
    }

    public void ShowNotification(string text, bool isNegative)
    {
        villageUIManager.ShowNotification(text, isNegative);
    }

    //NEW CONTENT
    public void SetNewRecipeDiscovered()
    {
        // Every building of the matching type is notified. Such a building must carry the
        // Restaurant component, or GetComponent returns null and the call throws.
        for(int i = 0; i < buildings.Count; i++)
        {
            if(buildings[i].buildingInfo.buildingType == BuildingNames.Restaurant)
            {
                buildings[i].GetComponent<Restaurant>().SetNewRecipeDiscovered();
            }
        }
    }

    public void SetNewStatueDiscovered()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            // Buildings of this type must carry a SculptorGallery component, or the call below
            // throws.
            if (buildings[i].buildingInfo.buildingType == BuildingNames.SculptorsGallery)
            {
                buildings[i].GetComponent<SculptorGallery>().SetNewStatueDiscovered();
            }
        }
    }

    //TEMPORAL FIX FOR BREADED TILAPIA RECIPE
    private void CheckBreadedTilapia()
    {
        // If stage 19 of PickerelPools (area 3) is finished but BreadedTilapia (recipe 12) is not discovered, the
        // recipe is granted on entering the village. The check runs before anything reads recipe
        // state.
        if(SaveStateManager.instance.LoadStageState(3, 19) == (int)StageState.Completed && SaveStateManager.instance.IsRecipeDiscovered(12) == false)
        {
            SaveStateManager.instance.DiscoverRecipe(12);
        }
    }

    private IEnumerator GoBackToAreaSelection()
    {
        //AUDIO
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_Return");

        // The flag is set before the fade starts, so every input handler returns early from here
        // until the scene unloads.
        isChangingScene = true;

        //SCENE TRANSITION
        sceneTransitionManager.PerformFadeIn();

        //WAIT FOR TRANSITION TO COMPLETE
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }
        // Localization mode loads its own variant of the area selection scene.
        if(GameplayManager.instance.IsLocalizationModeActive())
        {
            SceneManager.LoadScene("AreaSelectionLocalization");
        }
        else
        {
            SceneManager.LoadScene("AreaSelection");
        }
    }
}
