/*
 * Runs a paged tutorial menu in which up to eleven option slots show one page of tutorial
 * categories. Slot i on page p stands for category i + p * 11, and unknown tutorials appear as
 * question marks. Up and down move the highlight and open the matching category panel. Left and
 * right page through the selected category's own pages, while scroll and category input page the
 * list itself. Show and hide play animations and set isChangingScene, which makes the input
 * handlers return early until TransitionFinished clears it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class TutorialMenuManager : MenuUIOptionManager
{
    public Animator animator;
    public List<TutorialCategoryManager> categoryManagers = new List<TutorialCategoryManager>();
    public CharacterSelectionScreenManager characterSelectScreenManager;
    public TutorialCategoryManager tutorialNotFound;
    public TextMeshProUGUI pageNumberText;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;

    /// <summary>
    /// Zero-based page of the category list currently shown in the slots.
    /// </summary>
    private int currentPage;
    private int pageAmount;
    /// <summary>
    /// Slots per page. Every page before the last is full; only the last page can be partial.
    /// </summary>
    private int amountPerPage = 11;
    /// <summary>
    /// Decides which owner closes the menu on cancel.
    /// </summary>
    public bool isInsideRun;
    /// <summary>
    /// Tells TransitionFinished that the animation that just ended was the hide, so the object is
    /// switched off.
    /// </summary>
    private bool isHiding;
    /// <summary>
    /// Global index into categoryManagers, not a slot number.
    /// </summary>
    private int selectedCategoryIndex;
    private bool isInitialized;

    private void InitializeMenu()
    {
        // Ceiling division: 23 categories give (23 + 10) / 11 = 3 pages, and 22 give 2.
        pageAmount = (categoryManagers.Count + amountPerPage - 1) / amountPerPage; // Calculate total pages
        currentPage = 0;
        turnPageLeftButton.SetActive(true);
        turnPageRightButton.SetActive(true);
        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;

        // Fills the first page, where slot i is category i.
        for (int i = 0; i < amountPerPage; i++)
        {
            if(categoryManagers[i].IsTutorialKnown())
            {
                options[i].optionText.text = categoryManagers[i].localizedTutorialName.GetLocalizedString();
            }
            else
            {
                options[i].optionText.text = "??????";
            }
            options[i].isDeactivated = false;
        }
        isInitialized = true;
    }

    public void ShowMenu()
    {
        // Setup runs only on the first show; later shows keep the page and labels left from
        // before.
        if (!isInitialized)
        {
            InitializeMenu();
        }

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
    /// Clears the input lock when a show or hide animation ends; the object is deactivated only
    /// after a hide.
    /// </summary>
    public void TransitionFinished()
    {
        isChangingScene = false;
        if(isHiding)
        {
            isHiding= false;
            gameObject.SetActive(false);
        }
    }

    public override void MoveCursorUp()
    {
        if(currentIndex - 1 < 0)
        {
            // Wrapping up lands on the last filled slot of the current page. With 11 slots and 23
            // categories, page 0 gives min(11, 23) - 1 = 10 and page 2 gives min(11, 1) - 1 = 0.
            SetSelectedOption(Mathf.Min(options.Count, categoryManagers.Count - currentPage * amountPerPage) - 1);
        }
        else
        {
            SetSelectedOption(currentIndex - 1);
        }
        selectedByGamepad = true;
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        SelectCategory(currentIndex);
    }

    public override void MoveCursorDown()
    {
        // Wrapping down checks only options.Count and returns to slot 0 after the last slot.
        if(currentIndex + 1 >= options.Count)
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

    public override void MoveCursorLeft()
    {
        // Left and right act only when the selected category has more than one page, so
        // single-page categories play no sound.
        if(categoryManagers[selectedCategoryIndex].pages.Count > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            categoryManagers[selectedCategoryIndex].MoveCursorLeft();
        }
    }

    public override void MoveCursorRight()
    {
        if (categoryManagers[selectedCategoryIndex].pages.Count > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            categoryManagers[selectedCategoryIndex].MoveCursorRight();
        }
    }

    public override void ScrollRight()
    {
        // Scroll and category-cursor input both page the category list, not the selected category.
        MoveCategoryCursorRight();
    }

    public override void ScrollLeft()
    {
        MoveCategoryCursorLeft();
    }

    public override void MoveCategoryCursorLeft()
    {
        ShowPreviousPage();
    }

    public override void MoveCategoryCursorRight()
    {
        ShowNextPage();
    }

    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        // Handlers return early during show or hide transitions. The InputAction handlers act only
        // in the performed phase, so one press fires once.
        if (isChangingScene) return;

        if (context.performed)
        {
            MoveCursorLeft();
        }
    }

    /// <summary>
    /// These parameterless versions page the list for buttons wired without an input context.
    /// </summary>
    public void OnCategoryTurnPageRight()
    {
        if (isChangingScene) return;

        ShowNextPage();
    }

    public void OnCategoryTurnPageLeft()
    {
        if (isChangingScene) return;

        ShowPreviousPage();
    }

    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        if (isChangingScene) return;

        if (context.performed)
        {
            MoveCursorRight();
        }
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene) return;

        if (context.performed)
        {
            // isInsideRun picks the owner that closes the menu: the gameplay UI during a run, and
            // the character selection screen otherwise.
            if(isInsideRun)
            {
                GameplayUIManager.instance.ToggleTutorialMenu();
            }
            else
            {
                characterSelectScreenManager.CloseTutorialMenu();
            }
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
        }
    }

    public override void SetSelectedOption(int index)
    {
        // Reselecting the current slot does nothing. This also ends the call that
        // ToggleSelection(true) makes back into this method, when that option's optionIndex equals
        // its slot.
        if (currentIndex == index) return;

        // A currentIndex of -1 means no slot has been selected yet. The first selection opens
        // category 0 and starts from slot 0, so the deselect below has a valid slot.
        if (currentIndex == -1)
        {
            currentIndex = 0;
            categoryManagers[0].gameObject.SetActive(true);
            categoryManagers[0].DefineCategoryInitialValues();
        }

        // The hover sound plays only for selections not flagged as gamepad ones; a flagged call
        // clears the flag instead.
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
        // The selector keeps its x and moves to the selected option's height.
        selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
    }


    public void SelectCategory(int index)
    {
        // Slot index maps to category index + currentPage * 11, so slot 3 on page 1 is category
        // 14. Every other category on the page is hidden.
        for (int i = 0; i < options.Count; i++)
        {
            // Adjust the index check to account for the current page
            if (i == index)
            {
                // The previous selection is hidden before the bounds check, so a slot past the
                // last category only hides it and keeps selectedCategoryIndex as it was.
                categoryManagers[selectedCategoryIndex].gameObject.SetActive(false);
                // Check if the selected category is within bounds for the current page
                if (i + currentPage * amountPerPage < categoryManagers.Count)
                {
                    if(categoryManagers[i + currentPage * amountPerPage].IsTutorialKnown())
                    {
                        tutorialNotFound.gameObject.SetActive(false);
                        categoryManagers[i + currentPage * amountPerPage].gameObject.SetActive(true);
                        categoryManagers[i + currentPage * amountPerPage].DefineCategoryInitialValues();

                    }
                    else
                    {
                        // An unknown tutorial shows the not-found panel instead; that panel is
                        // hidden again only when a known category is selected.
                        tutorialNotFound.gameObject.SetActive(true);
                    }

                    selectedCategoryIndex = i + currentPage * amountPerPage; // Update to the correct global index
                }
            }
            else if (i + currentPage * amountPerPage < categoryManagers.Count)
            {
                categoryManagers[i + currentPage * amountPerPage].gameObject.SetActive(false);
            }
        }
    }

    private void ShowNextPage()
    {
        // With a single page, list paging is disabled entirely, sound included.
        if (pageAmount <= 1) return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        int previousPage = currentPage;
        currentPage++;
        // Reaching or passing the last page clamps to it and fills only the categories left. With
        // 23 categories, page 2 holds 23 - 22 = 1, so slot 0 gets a label and slots 1 to 10 are
        // blanked and deactivated.
        if(currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;
            for (int i = 0; i < categoryManagers.Count - (currentPage * amountPerPage); i++)
            {
                if (categoryManagers[i + (currentPage * amountPerPage)].IsTutorialKnown())
                {
                    options[i].optionText.text = categoryManagers[i + (currentPage * amountPerPage)].localizedTutorialName.GetLocalizedString();
                }
                else
                {
                    options[i].optionText.text = "??????";
                }
                options[i].isDeactivated = false;
            }

            for (int i = categoryManagers.Count - (currentPage * amountPerPage); i < options.Count; i++)
            {
                options[i].optionText.text = "";
                options[i].isDeactivated = true;
            }
        }
        else
        {
            // Middle pages are full, so all eleven slots get labels and are re-enabled.
            for (int i = 0; i < amountPerPage; i++)
            {
                if (categoryManagers[i + currentPage * amountPerPage].IsTutorialKnown())
                {
                    options[i].optionText.text = categoryManagers[i + currentPage * amountPerPage].localizedTutorialName.GetLocalizedString();
                }
                else
                {
                    options[i].optionText.text = "??????";
                }
                options[i].isDeactivated = false;
            }
        }

        // After a real page change, the highlighted slot is clamped to the new page's last
        // category and reopened. Slot 7 moving to a page with 1 category becomes min(7, 23 - 22 -
        // 1) = 0. Pressing next on the last page leaves the page unchanged, so this step is
        // skipped.
        if (currentIndex >= 0 && currentPage != previousPage)
        {
            SetSelectedOption(Mathf.Min(currentIndex, categoryManagers.Count - currentPage * amountPerPage - 1));
            SelectCategory(currentIndex);
        }

        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;
    }

    private void ShowPreviousPage()
    {
        if (pageAmount <= 1) return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        int previousPage = currentPage;
        currentPage--;
        if (currentPage < 0)
        {
            currentPage = 0;
        }

        // Pages before the last are full, so all eleven slots are refilled and re-enabled, which
        // undoes the blanking from the last page.
        for (int i = 0; i < amountPerPage; i++)
        {
            if (categoryManagers[i + currentPage * amountPerPage].IsTutorialKnown())
            {
                options[i].optionText.text = categoryManagers[i + currentPage * amountPerPage].localizedTutorialName.GetLocalizedString();
            }
            else
            {
                options[i].optionText.text = "??????";
            }
            options[i].isDeactivated = false;
        }

        if (currentIndex >= 0 && currentPage != previousPage)
        {
            // On a full page the clamp keeps the current slot, and SelectCategory then opens the
            // category that slot now stands for.
            SetSelectedOption(Mathf.Min(currentIndex, categoryManagers.Count - currentPage * amountPerPage - 1));
            SelectCategory(currentIndex);
        }

        // Shown one-based, for example 2/3.
        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;
    }
}
