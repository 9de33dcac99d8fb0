/*
 * Runs the settings screen on two levels: a vertical list of categories, and the category opened
 * from it. isInsideCategory decides whether navigation, submit and cancel act on the list or go to
 * categoryManagers[currentIndex], whose order must match options. ShowMenu and HideMenu play
 * animations and set isChangingScene, which blocks submit and cancel until TransitionFinished
 * clears it. Cancel on the list either toggles the menu during battle or runs a scene transition
 * back to the starting scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Localization;

public class SettingsScreenManager : MenuUIOptionManager
{
    [Header("Animation")]
    public Animator animator;

    [Header("Text")]
    public TextMeshProUGUI optionNameText;

    public TextMeshProUGUI optionDescriptionText;

    [Header("Managers")]
    public List<SettingsCategoryManager> categoryManagers = new List<SettingsCategoryManager>();

    [Header("Mode")]
    public bool isBattleScreen;

    /// <summary>
    /// True after submit opens a category; up, down, left and right then go to that category
    /// instead of the list.
    /// </summary>
    private bool isInsideCategory;

    private bool isHiding;

    public void ShowMenu()
    {
        gameObject.SetActive(true);
        isChangingScene = true;
        animator.Play("Show");
    }

    public void HideMenu()
    {
        isChangingScene = true;
        isHiding = true;
        animator.Play("Hide");
    }

    /// <summary>
    /// Ends a show or hide; after a hide it also deactivates the whole menu object.
    /// </summary>
    public void TransitionFinished()
    {
        isChangingScene = false;

        if (isHiding)
        {
            isHiding = false;
            gameObject.SetActive(false);
        }
    }

    public override void MoveCursorUp()
    {
        if (isInsideCategory)
        {
            categoryManagers[currentIndex].MoveCursorUp();
            return;
        }

        if (currentIndex - 1 < 0)
        {
            SetSelectedOption(options.Count - 1);
        }
        else
        {
            SetSelectedOption(currentIndex - 1);
        }

        // Set after SetSelectedOption has already run, so it has no effect on that call; the next
        // SetSelectedOption call sees it, plays no sound and clears it.
        selectedByGamepad = true;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        // Shows only the category under the cursor and reloads its values each time it is reached.
        SelectCategory(currentIndex);
    }

    public override void MoveCursorDown()
    {
        if (isInsideCategory)
        {
            categoryManagers[currentIndex].MoveCursorDown();
            return;
        }

        if (currentIndex + 1 >= options.Count)
        {
            SetSelectedOption(0);
        }
        else
        {
            SetSelectedOption(currentIndex + 1);
        }

        selectedByGamepad = true;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        SelectCategory(currentIndex);
    }

    /// <summary>
    /// Left and right only act inside a category; on the list they do nothing.
    /// </summary>
    public override void MoveCursorLeft()
    {
        if (isInsideCategory)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            categoryManagers[currentIndex].MoveCursorLeft();
        }
    }

    public override void MoveCursorRight()
    {
        if (isInsideCategory)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            categoryManagers[currentIndex].MoveCursorRight();
        }
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        // Only the performed phase counts, so one press is handled once.
        if (context.performed)
        {
            if (isInsideCategory)
            {
                categoryManagers[currentIndex].OnSubmit(context);
            }
            else
            {
                // The first submit only enters the category and shows its selector; later submits
                // are passed to the category.
                isInsideCategory = true;

                categoryManagers[currentIndex].ToggleSelector(true);

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
            }
        }
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            if (isInsideCategory)
            {
                // A category with a nested panel open receives the cancel, so one press closes
                // only that panel.
                if (categoryManagers[currentIndex].isInsideSubmenu)
                {
                    categoryManagers[currentIndex].OnCancel(context);
                }
                else
                {
                    isInsideCategory = false;

                    categoryManagers[currentIndex].ToggleSelector(false);

                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
                }
            }
            else
            {
                if (isBattleScreen)
                {
                    GameplayUIManager.instance.ToggleSettingsMenu();

                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
                }
                else
                {
                    GoBackToInitialScreen();
                }
            }
        }
    }

    public override void SetSelectedOption(int index)
    {
        if (currentIndex == index)
        {
            return;
        }

        // First selection since the list started: category 0 is shown and loaded, and its
        // highlight is cleared below as the previous entry.
        if (currentIndex == -1)
        {
            currentIndex = 0;

            categoryManagers[0].gameObject.SetActive(true);
            categoryManagers[0].DefineCategoryInitialValues();
        }

        // Plays the hover sound only while the flag is false; otherwise the flag is consumed.
        if (!selectedByGamepad)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
        else
        {
            selectedByGamepad = false;
        }

        options[currentIndex].ToggleSelection(false);

        currentIndex = index;
        options[currentIndex].ToggleSelection(true);

        optionNameText.text = categoryManagers[currentIndex].localizedName.GetLocalizedString();
        optionDescriptionText.text = categoryManagers[currentIndex].localizedDescription.GetLocalizedString();
        selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public void SelectCategory(int index)
    {
        // Loops to options.Count, so categoryManagers needs at least that many entries.
        for (int i = 0; i < options.Count; i++)
        {
            if (i == index)
            {
                categoryManagers[i].gameObject.SetActive(true);
                categoryManagers[i].DefineCategoryInitialValues();
            }
            else
            {
                categoryManagers[i].gameObject.SetActive(false);
            }
        }
    }

    public void GoBackToInitialScreen()
    {
        if (isChangingScene)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

        StartCoroutine(ReturnToStartingScreen());
    }

    private IEnumerator ReturnToStartingScreen()
    {
        sceneTransitionManager.PerformFadeIn();

        // Polls once per frame until the transition manager stops reporting a transition, then
        // loads the scene.
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        // In localization mode cancel leads to the LocalizationQA scene instead of StartingScreen.
        if (GameplayManager.instance.IsLocalizationModeActive())
        {
            SceneManager.LoadScene("LocalizationQA");
        }
        else
        {
            SceneManager.LoadScene("StartingScreen");
        }
    }
}
