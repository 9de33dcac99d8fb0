/*
 * Base menu controller that keeps a list of UIOption entries, the selected index, and a selector
 * object moved onto the chosen entry. OnNavigate and OnScroll turn stick vectors into single
 * discrete steps, and then call virtual hooks that subclasses override. Most input handlers return
 * at once while isChangingScene is set. selectedByGamepad decides whether SetSelectedOption plays
 * the hover sound itself or leaves it to the move methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class MenuUIOptionManager : MonoBehaviour
{
    public SoundEffectsManager soundEffectsManager;
    public List<UIOption> options = new List<UIOption>();
    public GameObject selector;
    public SceneTransitionManager sceneTransitionManager;
    protected int currentIndex;
    protected bool isChangingScene;

    protected bool alreadyMovedVertical;
    protected bool alreadyMovedHorizontal;

    protected bool alreadyScrolledVertical;
    protected bool alreadyScrolledHorizontal;

    /// <summary>
    /// Starts true, so the initial SetSelectedOption(0) in Start plays no hover sound.
    /// </summary>
    protected bool selectedByGamepad = true;

    // Start is called before the first frame update
    void Start()
    {
        currentIndex = -1;
        SetSelectedOption(0);
    }

    public bool IsChangingScene()
    {
        return isChangingScene;
    }

    public virtual void SetSelectedOption(int index)
    {
        if (isChangingScene)
            return;

        // Reselecting the current index does nothing and plays no sound.
        if (currentIndex == index)
        {
            return;
        }

        // imposes a limit to the last index in case the user tries
        // to change the index mid animation at the beggining
        // using keyboard
        if (currentIndex == -1)
            currentIndex = 0;

        // Move methods set the flag and play their own sound, so it is skipped here to avoid
        // playing it twice. The flag is then cleared, so the next selection made without a move
        // method plays the hover sound.
        if (selectedByGamepad == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
        else
        {
            selectedByGamepad = false;
        }
        // Only the previous option is toggled off here. The selector is placed on the new option's
        // x and y with z forced to 0.
        options[currentIndex].ToggleSelection(false);
        currentIndex = index;
        selector.transform.position = 
            new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    #region OnNavigate

    public virtual void OnNavigate(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        Vector2 navigate = context.ReadValue<Vector2>();

        // applying deadzone filtering
        float deadzone = SettingsManager.instance.LoadLeftStickDeadzoneSetting();
        // Values strictly inside (-deadzone, deadzone) become 0. With a deadzone of 0.2, x = 0.15
        // becomes 0.
        if (navigate.x < deadzone && navigate.x > -deadzone)
            navigate.x = 0;
        if (navigate.y < deadzone && navigate.y > -deadzone)
            navigate.y = 0;

        // applying horizontal axis to move on the menu
        if (alreadyMovedHorizontal == false)
        {
            if (navigate.x >= 0.5f)
            {
                MoveCursorRight();
                alreadyMovedHorizontal = true;
            }
            else if (navigate.x <= -0.5f)
            {
                MoveCursorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if (navigate.x < 0.5f && navigate.x > -0.5f)
                alreadyMovedHorizontal = false;
        }

        // applying vertical axis to move on the menu
        if (alreadyMovedVertical == false)
        {
            if (navigate.y >= 0.5f)
            {
                MoveCursorUp();
                alreadyMovedVertical = true;
            }
            else if (navigate.y <= -0.5f)
            {
                MoveCursorDown();
                alreadyMovedVertical = true;
            }
        }
        else
        {
            if (navigate.y < 0.5f && navigate.y > -0.5f)
                alreadyMovedVertical = false;
        }
    }

    public virtual void MoveCursorUp()
    {
        selectedByGamepad = true;
        // Wraps around: at index 0 with four options, up selects index 3. The flag is set first so
        // SetSelectedOption skips its hover sound, and the up sound plays here instead.
        if (currentIndex - 1 < 0)
            SetSelectedOption(options.Count - 1);
        else
            SetSelectedOption(currentIndex - 1);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
    }

    public virtual void MoveCursorDown()
    {
        selectedByGamepad = true;
        // Wraps forwards: at the last index, down selects index 0.
        if (currentIndex + 1 >= options.Count)
            SetSelectedOption(0);
        else
            SetSelectedOption(currentIndex + 1);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
    }

    /// <summary>
    /// Empty hooks that subclasses override. The base menu ignores horizontal and category moves.
    /// </summary>
    public virtual void MoveCursorLeft() { }
    public virtual void MoveCursorRight() { }
    public virtual void MoveCategoryCursorLeft() { }
    public virtual void MoveCategoryCursorRight() { }

    #endregion


    #region OnScroll

    public virtual void OnScroll(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        Vector2 navigate = context.ReadValue<Vector2>();

        // applying deadzone filtering
        float deadzone = SettingsManager.instance.LoadLeftStickDeadzoneSetting();
        if (navigate.x < deadzone && navigate.x > -deadzone)
            navigate.x = 0;
        if (navigate.y < deadzone && navigate.y > -deadzone)
            navigate.y = 0;

        // applying horizontal axis to scroll on the menu
        if (alreadyScrolledHorizontal == false)
        {
            if (navigate.x >= 0.5f)
            {
                ScrollRight();
                alreadyScrolledHorizontal = true;
            }
            else if (navigate.x <= -0.5f)
            {
                ScrollLeft();
                alreadyScrolledHorizontal = true;
            }
        }
        else
        {
            if (navigate.x < 0.5f && navigate.x > -0.5f)
                alreadyScrolledHorizontal = false;
        }

        // applying vertical axis to scroll on the menu
        if (alreadyScrolledVertical == false)
        {
            if (navigate.y >= 0.5f)
            {
                ScrollUp();
                alreadyScrolledVertical = true;
            }
            else if (navigate.y <= -0.5f)
            {
                ScrollDown();
                alreadyScrolledVertical = true;
            }
        }
        else
        {
            if (navigate.y < 0.5f && navigate.y > -0.5f)
                alreadyScrolledVertical = false;
        }
    }

    public virtual void ScrollRight() { }
    public virtual void ScrollLeft() { }
    public virtual void ScrollUp() { }
    public virtual void ScrollDown() { }

    #endregion

    public virtual void ToggleSelector(bool isActive)
    {
        selector.SetActive(isActive);
    }

    public virtual void OnSubmit(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        // No phase filter is applied here, so each callback received clicks the current option.
        options[currentIndex].OnClick();
    }

    public virtual void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        // The base cancel only plays the return sound, and subclasses add behaviour.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
    }

    public virtual void ToggleOptionsActivation(bool isActive)
    {
        foreach (UIOption option in options)
        {
            option.ToggleOptionActivation(isActive);
        }
    }

    public void PlayConfirmSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }
}
