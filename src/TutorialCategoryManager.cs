/*
 * Shows one tutorial as a set of page objects with an "n/N" counter, turned one page at a time by
 * horizontal navigation. OnNavigate turns raw stick or key values into single page turns, and
 * turning stops at the first and last pages instead of wrapping. IsTutorialKnown reports whether
 * the save data marks this tutorialType as seen.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class TutorialCategoryManager : MonoBehaviour
{
    public TutorialTypes tutorialType;

    public string tutorialName;

    public LocalizedString localizedTutorialName;

    public List<GameObject> pages = new List<GameObject>();

    public TextMeshProUGUI pageNumberText;

    private int currentPage;

    protected bool alreadyMovedVertical;
    protected bool alreadyMovedHorizontal;
    protected bool isChangingScene;

    public void DefineCategoryInitialValues()
    {
        // Hides whichever page was open before resetting, so reopening starts on page 0 with only
        // that page visible.
        pages[currentPage].SetActive(false);

        currentPage = 0;
        pages[currentPage].SetActive(true);

        // With 3 pages this shows "1/3".
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();
    }

    public virtual void OnNavigate(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        Vector2 moveVector = context.ReadValue<Vector2>();

        // A push past 0.5 turns one page and sets the flag; no further turn happens until x
        // returns inside (-0.5, 0.5), so holding the stick turns only once.
        if (!alreadyMovedHorizontal)
        {
            if (moveVector.x >= 0.5f)
            {
                MoveCursorRight();
                alreadyMovedHorizontal = true;
            }
            else if (moveVector.x <= -0.5f)
            {
                MoveCursorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if (moveVector.x < 0.5f && moveVector.x > -0.5f)
            {
                alreadyMovedHorizontal = false;
            }
        }
    }

    public void MoveCursorLeft()
    {
        TurnPageLeft();
    }

    public void MoveCursorRight()
    {
        TurnPageRight();
    }

    private void TurnPageRight()
    {
        // With a single page nothing changes, not even the counter.
        if (pages.Count > 1)
        {
            pages[currentPage].SetActive(false);

            currentPage++;
            // Clamped, not wrapped: with 3 pages, right on the last page shows index 2 again and
            // keeps "3/3".
            if (currentPage >= pages.Count)
            {
                currentPage = pages.Count - 1;
            }

            pages[currentPage].SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();
        }
    }

    private void TurnPageLeft()
    {
        if (pages.Count > 1)
        {
            pages[currentPage].SetActive(false);

            currentPage--;
            if (currentPage < 0)
            {
                currentPage = 0;
            }

            pages[currentPage].SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();
        }
    }

    public bool IsTutorialKnown()
    {
        return SaveStateManager.instance.IsTutorialAlreadySeen(tutorialType);
    }
}
