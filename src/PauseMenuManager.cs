/*
 * Pause menu driven by input callbacks, with three control modes. Main covers the option list and
 * a retry/exit confirmation panel. Active covers a row of active-skill indicators, where a skill
 * can be toggled to auto or dragged onto another slot to swap. Passive hands navigation to
 * PassiveSkillsUIManager. A single currentIndex serves every mode and the confirmation panel, so
 * each mode change resets it. Show and hide start animations and set isChangingScene, which
 * TransitionFinished clears; after a hide it also unpauses and disables the menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;

public class PauseMenuManager : MenuUIOptionManager
{
    /// <summary>
    /// Decides which part of the menu receives directional, submit and cancel input.
    /// </summary>
    private enum ControllingState { 
        Main,
        Passive,
        Active
    }

    /// <summary>
    /// Indexed by currentIndex while in Active mode.
    /// </summary>
    public List<ActionIndicator> skillIndicators = new List<ActionIndicator>();

    /// <summary>
    /// Indexed by currentIndex while the confirmation panel is open.
    /// </summary>
    public List<UIOption> confirmationOptions = new List<UIOption>();

    public Animator animator;
    public PassiveSkillsUIManager passiveSkillUIManager;

    public GameObject confirmationPanel;
    public GameObject confirmationSelector;

    public GameObject keyboardControls;
    public GameObject mainMenuGamepadControls;
    public GameObject skillsMenuGamepadControls;
    public GameObject passivesMenuGamepadControls;

    public ActiveSkillTooltip tooltip;
    public RectTransform tooltipTransform;

    /// <summary>
    /// Set by HideMenu and cleared by TransitionFinished; while set, SetSelectedOption ignores
    /// every request.
    /// </summary>
    private bool isHiding;
    /// <summary>
    /// True between StartDrag and StopDrag on an indicator; it limits horizontal movement and turns
    /// submit into a drop.
    /// </summary>
    private bool isDragingSkill;

    /// <summary>
    /// Redirects Main-mode navigation and submit from options to confirmationOptions.
    /// </summary>
    private bool isConfirmationPanelActive;
    /// <summary>
    /// Chooses between retrying and exiting the stage when ConfirmOption runs.
    /// </summary>
    private bool isRetrySelected;
    private ControllingState currentState;

    /// <summary>
    /// Uses the inherited isChangingScene, which stays true from ShowMenu or HideMenu until
    /// TransitionFinished.
    /// </summary>
    public bool IsTransitioning()
    {
        return isChangingScene;
    }

    /// <summary>
    /// With the "Gamepad" scheme, only the hint panel for the current mode is shown; any other
    /// scheme shows the keyboard hints alone.
    /// </summary>
    public void AdaptControls()
    {
        if (StageManager.instance.currentControlScheme == "Gamepad")
        {
            switch (currentState)
            {
                case ControllingState.Main:
                    mainMenuGamepadControls.SetActive(true);
                    skillsMenuGamepadControls.SetActive(false);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
                case ControllingState.Passive:
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(false);
                    passivesMenuGamepadControls.SetActive(true);
                    break;
                case ControllingState.Active:
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(true);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
                default:
                    break;
            }
            
            keyboardControls.SetActive(false);
            return;
        }
        
        keyboardControls.SetActive(true);
        mainMenuGamepadControls.SetActive(false);
        skillsMenuGamepadControls.SetActive(false);
        passivesMenuGamepadControls.SetActive(false);
    }

    /// <summary>
    /// The game is paused first, and isChangingScene blocks Main-mode submit until
    /// TransitionFinished runs.
    /// </summary>
    public void ShowMenu()
    {
        StageManager.instance.PauseGame();
        gameObject.SetActive(true);
        isChangingScene = true;
        animator.Play("Show");

        currentIndex = 0;
        currentState = ControllingState.Main;

        selector.SetActive(true);
        // The selector takes the option's x and y, but z is forced to 0.
        selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0f);

        AdaptControls();
    }

    /// <summary>
    /// The object stays active until TransitionFinished, so the Hide animation can play.
    /// </summary>
    public void HideMenu()
    {
        isChangingScene = true;
        isHiding = true;
        animator.Play("Hide");

        GameplayUIManager.instance.HideActiveTooltip();
        passiveSkillUIManager.DeactivatePassivesMenu();

        // This indexes skillIndicators with currentIndex in any mode, so currentIndex must be
        // within that list's range here.
        skillIndicators[currentIndex].ToggleSelection(false);
        currentIndex = 0;
        currentState = ControllingState.Main;
    }

    public void HideActiveTooltip()
    {
        tooltip.HideTooltip();
    }

    /// <summary>
    /// After a hide, this also unpauses, turns off every hint panel and deactivates the menu; after
    /// a show, it only re-enables input.
    /// </summary>
    public void TransitionFinished()
    {
        isChangingScene = false;

        if (isHiding)
        {
            StageManager.instance.UnpauseGame();
            isHiding = false;

            keyboardControls.SetActive(false);
            mainMenuGamepadControls.SetActive(false);
            skillsMenuGamepadControls.SetActive(false);
            passivesMenuGamepadControls.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only means a skill slot while in Active mode; otherwise it is an option or confirmation
    /// index.
    /// </summary>
    public int GetCurrentSkillSelected()
    {
        return currentIndex;
    }

    /// <summary>
    /// A null skillName marks an empty slot, so the shared tooltip is hidden instead.
    /// </summary>
    public void ShowTooltipForSkill(int skillIndex)
    {
        if(skillIndicators[skillIndex].skillName == null)
        {
            GameplayUIManager.instance.HideActiveTooltip();
            return;
        }

        tooltip.UpdateTooltip(skillIndicators[skillIndex].skillName.GetLocalizedString(),
                              skillIndicators[skillIndex].skillLevel,
                              skillIndicators[skillIndex].skillDescription.GetLocalizedString(),
                              skillIndicators[skillIndex].skillDamage,
                              skillIndicators[skillIndex].skillCooldown,
                              skillIndicators[skillIndex].HasMoreThanOneLevel());
        tooltip.ShowTooltip();

        // The tooltip is moved onto the indicator and its layout is rebuilt at once, so its size
        // matches the new text in the same frame.
        tooltip.transform.position = skillIndicators[skillIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipTransform);
    }

    public override void SetSelectedOption(int index)
    {
        if (isHiding)
        {
            return;
        }

        // Reselecting the current index is ignored, so callers that must move the selector set
        // currentIndex to -1 first.
        if (currentIndex == index)
        {
            return;
        }
        // -1 is mapped to 0 only so the deselect below has a valid index; for example, -1 then a
        // request for 0 deselects option 0 and moves the selector onto it.
        if (currentIndex == -1)
        {
            currentIndex = 0;
        }

        // The confirmation panel uses its own selector, so the main selector keeps its position.
        if (isConfirmationPanelActive)
        {
            confirmationOptions[currentIndex].ToggleSelection(false);
            currentIndex = index;
            confirmationSelector.transform.position = new Vector3(confirmationOptions[currentIndex].transform.position.x, confirmationOptions[currentIndex].transform.position.y, 0f);
            return;
        }

        options[currentIndex].ToggleSelection(false);
        currentIndex = index;
        selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0f);
    }

    /// <summary>
    /// Up wraps from the first entry to the last; Active mode ignores vertical input.
    /// </summary>
    public override void MoveCursorUp()
    {
        selectedByGamepad = true;

        switch (currentState)
        {
            case ControllingState.Main:

                if (isConfirmationPanelActive)
                {
                    if (currentIndex - 1 < 0)
                    {
                        SetSelectedOption(confirmationOptions.Count - 1);
                    }
                    else
                    {
                        SetSelectedOption(currentIndex - 1);
                    }
                }
                else
                {
                    if (currentIndex - 1 < 0)
                    {
                        SetSelectedOption(options.Count - 1);
                    }
                    else
                    {
                        SetSelectedOption(currentIndex - 1);
                    }
                }

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorUp();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                break;
            case ControllingState.Active:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Down wraps from the last entry back to 0.
    /// </summary>
    public override void MoveCursorDown()
    {
        selectedByGamepad = true;

        switch (currentState)
        {
            case ControllingState.Main:
                if (isConfirmationPanelActive)
                {
                    
                    if (currentIndex + 1 >= confirmationOptions.Count)
                    {
                        SetSelectedOption(0);
                    }
                    else
                    {
                        SetSelectedOption(currentIndex + 1);
                    }
                }
                else
                {
                    if (currentIndex + 1 >= options.Count)
                    {
                        SetSelectedOption(0);
                    }
                    else
                    {
                        SetSelectedOption(currentIndex + 1);
                    }
                }
                
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorDown();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
                break;
            case ControllingState.Active:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Main mode ignores horizontal input.
    /// </summary>
    public override void MoveCursorLeft()
    {
        selectedByGamepad = true;

        switch (currentState)
        {
            case ControllingState.Main:
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorLeft();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
                break;
            case ControllingState.Active:
                // While dragging, movement stops at slot 0; otherwise it wraps from 0 to the last
                // indicator.
                if (isDragingSkill && currentIndex - 1 < 0)
                {
                    break;
                }

                skillIndicators[currentIndex].ToggleSelection(false);

                currentIndex--;
                if (currentIndex < 0)
                {
                    currentIndex = skillIndicators.Count -1;
                }
                skillIndicators[currentIndex].ToggleSelection(true);


                // No tooltip is shown during a drag, and an empty slot hides it.
                if (!isDragingSkill)
                {
                    if(skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                    else
                    {
                        GameplayUIManager.instance.HideActiveTooltip();
                    }
                }

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
                break;
            default:
                break;
        }
    }

    public override void MoveCursorRight()
    {
        selectedByGamepad = true;

        switch (currentState)
        {
            case ControllingState.Main:
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorRight();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
                break;
            case ControllingState.Active:
                // While dragging, movement stops at index 4; otherwise it wraps from the last
                // indicator to 0.
                if (isDragingSkill && currentIndex + 1 > 4)
                {
                    break;
                }
                skillIndicators[currentIndex].ToggleSelection(false);
                currentIndex++;
                if (currentIndex >= skillIndicators.Count)
                {
                    currentIndex = 0;
                }
                skillIndicators[currentIndex].ToggleSelection(true);

                if (!isDragingSkill)
                {
                    if (skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                    else
                    {
                        GameplayUIManager.instance.HideActiveTooltip();
                    }
                }

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
                break;
            default:
                break;
        }
    }

    public void ShowRetryConfirmationPanel()
    {
        isConfirmationPanelActive = true;
        confirmationPanel.SetActive(true);
        // -1 keeps SetSelectedOption from returning early, so the confirmation selector moves to
        // the first option.
        currentIndex = -1;
        SetSelectedOption(0);
        // The flag is set after the panel opens; ShowExitConfirmationPanel follows the same steps
        // with false.
        isRetrySelected = true;
    }

    public void ShowExitConfirmationPanel()
    {
        isConfirmationPanelActive = true;
        confirmationPanel.SetActive(true);
        currentIndex = -1;
        SetSelectedOption(0);
        isRetrySelected = false;
    }

    /// <summary>
    /// The flag is cleared before SetSelectedOption, so that call moves the main selector to option
    /// 0, not the confirmation one.
    /// </summary>
    public void HideConfirmationPanel()
    {
        isConfirmationPanelActive = false;
        confirmationPanel.SetActive(false);
        currentIndex = -1;
        SetSelectedOption(0);
    }

    public void ConfirmOption()
    {
        if (isRetrySelected)
        {
            //Retries current stage
            StageManager.instance.RetryStage();
            return;
        }

        StageManager.instance.ExitStage();
    }

    /// <summary>
    /// In Main mode, submit is blocked during show and hide animations. In Active mode, it either
    /// drops a dragged skill, swapping it into the current slot, or toggles auto on that slot.
    /// </summary>
    public override void OnSubmit(InputAction.CallbackContext context)
    {
        switch (currentState)
        {
            case ControllingState.Main:
                if (isChangingScene)
                {
                    return;
                }

                if (isConfirmationPanelActive)
                {
                    confirmationOptions[currentIndex].OnClick();
                }
                else
                {
                    options[currentIndex].OnClick();
                }
                
                break;
            case ControllingState.Passive:
                break;
            case ControllingState.Active:

                if (isDragingSkill)
                {
                    isDragingSkill = false;
                    skillIndicators[currentIndex].StopDrag();
                    GameplayUIManager.instance.SwapSkills(currentIndex);

                    if(skillIndicators[currentIndex].skillName !=null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                }
                else
                {
                    skillIndicators[currentIndex].ToggleAuto();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cancel steps back one level. In Main mode it closes the confirmation panel before the menu.
    /// In Active mode it ends a drag without swapping before it closes the menu.
    /// </summary>
    public override void OnCancel(InputAction.CallbackContext context)
    {
        switch (currentState)
        {
            case ControllingState.Main:
                if (isConfirmationPanelActive)
                {
                    HideConfirmationPanel();
                }
                else
                {
                    base.OnCancel(context);
                    GameplayUIManager.instance.TogglePauseMenu();
                }
                break;
            case ControllingState.Passive:
                base.OnCancel(context);
                passiveSkillUIManager.DeactivatePassivesMenu();
                GameplayUIManager.instance.TogglePauseMenu();
                break;
            case ControllingState.Active:

                if (isDragingSkill)
                {
                    isDragingSkill = false;
                    skillIndicators[currentIndex].StopDrag();

                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

                    if (skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                }
                else
                {
                    base.OnCancel(context);
                    skillIndicators[currentIndex].ToggleSelection(false);
                    GameplayUIManager.instance.TogglePauseMenu();
                    GameplayUIManager.instance.HideActiveTooltip();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the performed phase in Active mode counts; the first press picks up the skill, and the
    /// second drops it and swaps it into the current slot.
    /// </summary>
    public void OnSpecialAction(InputAction.CallbackContext context)
    {
        if (context.performed && currentState == ControllingState.Active)
        {
            if (isDragingSkill)
            {
                isDragingSkill = false;
                skillIndicators[currentIndex].StopDrag();
                GameplayUIManager.instance.SwapSkills(currentIndex);

                if (skillIndicators[currentIndex].skillName != null)
                {
                    GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                }
            }
            else
            {
                // An empty active-skill slot on the player cannot be picked up.
                if (StageManager.instance.player.IsActiveSkillSlotEmpty(currentIndex))
                {
                    return;
                }

                skillIndicators[currentIndex].StartDrag();
                isDragingSkill = true;
                GameplayUIManager.instance.HideActiveTooltip();
            }
        }
    }

    /// <summary>
    /// Cycles Main → Active → Passive → Main, skipping Passive when no passive skill is learned. An
    /// open confirmation panel keeps the menu in Main.
    /// </summary>
    public void OnSwapMenu(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            switch (currentState)
            {
                case ControllingState.Main:
                    if (isConfirmationPanelActive)
                    {
                        break;
                    }

                    currentState = ControllingState.Active;
                    currentIndex = 0;
                    skillIndicators[currentIndex].ToggleSelection(true);
                    selector.SetActive(false);
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(true);

                    if(skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                    
                    break;
                case ControllingState.Passive:
                    currentState = ControllingState.Main;
                    passiveSkillUIManager.DeactivatePassivesMenu();

                    // -1 forces SetSelectedOption to move the selector even when the index was
                    // already 0.
                    currentIndex = -1;
                    SetSelectedOption(0);
                    selector.SetActive(true);
                    mainMenuGamepadControls.SetActive(true);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
                case ControllingState.Active:

                    // A drag in progress is dropped in place without swapping.
                    if (isDragingSkill)
                    {
                        isDragingSkill = false;
                        skillIndicators[currentIndex].StopDrag();
                    }

                    if (passiveSkillUIManager.HasLearnedAPassiveSkill())
                    {
                        currentState = ControllingState.Passive;
                        skillIndicators[currentIndex].ToggleSelection(false);
                        currentIndex = 0;
                        GameplayUIManager.instance.HideActiveTooltip();
                        passiveSkillUIManager.ActivatePassivesMenu();
                        passivesMenuGamepadControls.SetActive(true);
                        skillsMenuGamepadControls.SetActive(false);
                    }
                    else
                    {
                        currentState = ControllingState.Main;
                        skillIndicators[currentIndex].ToggleSelection(false);

                        currentIndex = -1;
                        SetSelectedOption(0);

                        selector.SetActive(true);
                        GameplayUIManager.instance.HideActiveTooltip();

                        mainMenuGamepadControls.SetActive(true);
                        skillsMenuGamepadControls.SetActive(false);
                    }

                    
                    break;
                default:
                    break;
            }
        }
    }
}
