/*
 * Presents a paged list of gathering areas in a fixed set of slots, and the player picks one by
 * pointer or with a vertical selector. A subclass sets amountOfAreasUnlocked in
 * InitializeAreasUnlocked, which runs before the page count is computed. Slot i on page p then
 * shows areasInfo[i + p * amountPerPage]. Slots past the last unlocked area are flagged isLocked
 * and deactivated, and the selector skips them. currentIndex is the slot whose area the owning
 * menu reads back through GetSelectedGatheringArea.
 */
using FMODUnity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GatheringAreaSelectionMenu : MonoBehaviour
{
    public List<GatheringAreaInfo> areasInfo = new();
    public List<WoodcuttingAreaSlot> areaSelectionSlots = new();
    public SoundEffectsManager soundEffectsManager;
    public Animator animator;

    public int amountPerPage = 3;
    public int currentPage = 0;
    public TextMeshProUGUI pageNumberText;

    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;
    public GameObject turnPageLeftGamepadController;
    public GameObject turnPageRightGamepadController;

    protected int pageAmount;
    protected int currentIndex;
    protected int amountOfAreasUnlocked;

    public virtual void InitializeAreasUnlocked() { }

    public virtual void InitializeAreaSelectionMenu()
    {
        currentIndex = 0;

        InitializeAreasUnlocked();

        // The division rounds up: 7 unlocked areas at 3 per page give (7 + 2) / 3 = 3 pages, while
        // 6 give exactly 2. Zero areas give 0 pages and take the single-page branch.
        pageAmount = (amountOfAreasUnlocked + amountPerPage - 1) / amountPerPage;

        if (pageAmount > 1)
        {
            currentPage = 0;

            // Initialize every slot.
            for (int i = 0; i < amountPerPage; i++)
            {
                // With more than one page, the first page is always full, so all amountPerPage
                // slots are unlocked and filled. This needs at least amountPerPage slots and
                // areas.
                areaSelectionSlots[i].isLocked = false;
                areaSelectionSlots[i].gameObject.SetActive(true);
                areaSelectionSlots[i].DefineSlotGatheringArea(areasInfo[i + currentPage * amountPerPage]);
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            // Update page text.
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }

        else
        {
            currentPage = 0;

            // Initialize unlocked slots.
            for (int i = 0; i < amountOfAreasUnlocked; i++)
            {
                areaSelectionSlots[i].isLocked = false;
                areaSelectionSlots[i].gameObject.SetActive(true);
                areaSelectionSlots[i].DefineSlotGatheringArea(areasInfo[i]);
            }

            // Initialize lock slots.
            for (int i = amountOfAreasUnlocked - (currentPage * amountPerPage); i < areaSelectionSlots.Count; i++)
            {
                // Locking starts just past the last unlocked area and runs over every slot, so
                // with 2 areas and 3 slots only slot 2 is hidden. currentPage is 0 here, so the
                // subtraction changes nothing.
                areaSelectionSlots[i].isLocked = true;
                areaSelectionSlots[i].gameObject.SetActive(false);
            }

            // A single page has nothing to turn to, so the page buttons are hidden and the page
            // text is cleared.
            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            // Update page text.
            pageNumberText.text = "";
        }
    }

    public void SelectGatheringAreaSlot(int index)
    {
        // The highlight on the previous slot is cleared before the clicked slot is highlighted, so
        // only one slot shows as selected.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        // Remove selection from the currently selected slot.
        areaSelectionSlots[currentIndex].RemoveSelection();

        // Select this slot.
        areaSelectionSlots[index].SelectSlot();

        // Define the new index.
        currentIndex = index;
    }

    public GatheringAreaInfo GetAreaInfoByID(int areaID)
    {
        // The search runs over all of areasInfo, not just unlocked areas, and returns the first
        // matching ID, or null when none matches.
        for (int i = 0; i < areasInfo.Count; i++)
        {
            if (areasInfo[i].gatheringAreaID == areaID)
            {
                return areasInfo[i];
            }
        }
        return null;
    }

    public GatheringAreaInfo GetSelectedGatheringArea()
    {
        // This reads the area held by the slot, so on a later page it is the area shown there and
        // not areasInfo[currentIndex].
        return areaSelectionSlots[currentIndex].gatheringAreaInfo;
    }

    #region UIActions

    /// <summary>
    /// currentIndex persists between openings, so the last chosen slot is highlighted again until
    /// InitializeAreaSelectionMenu resets it to 0.
    /// </summary>
    public void ShowUI()
    {
        // Initialize the currently selected slot.
        areaSelectionSlots[currentIndex].SelectSlot();

        // Play the animation.
        animator.Play("Show");
    }

    public void HideUI()
    {
        // Play the animation.
        animator.Play("Hide");
    }

    public void TurnPageRight()
    {
        ShowNextPage();
    }
    public void TurnPageLeft()
    {
        ShowPreviousPage();
    }

    public void MoveSelectorUp()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

        // Remove selection.
        areaSelectionSlots[currentIndex].RemoveSelection();

        // Define new index.
        if (currentIndex - 1 < 0)
        {
            // From slot 0 the index is set one past the last slot, so the search below starts at
            // the bottom and wraps around.
            currentIndex = areaSelectionSlots.Count;
        }

        // The selector stops at the nearest unlocked slot going up. For example, with 3 slots and
        // slot 2 locked, moving up from 0 starts at 2, skips it and stops at 1.
        for (int i = currentIndex - 1; i >= 0; i--)
        {
            if (!areaSelectionSlots[i].isLocked)
            {
                currentIndex = i;
                break;
            }
        }

        // Select the new slot.
        areaSelectionSlots[currentIndex].SelectSlot();
    }

    public void MoveSelectorDown()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

        // Remove selection.
        areaSelectionSlots[currentIndex].RemoveSelection();

        // Define new index.
        if (currentIndex + 1 >= areaSelectionSlots.Count)
        {
            // From the last slot, -1 makes the search start at slot 0, which wraps the selector to
            // the top. Locked slots are skipped on the way down.
            currentIndex = -1;
        }

        for (int i = currentIndex + 1; i < areaSelectionSlots.Count; i++)
        {
            if (!areaSelectionSlots[i].isLocked)
            {
                currentIndex = i;
                break;
            }
        }

        // Select the new slot.
        areaSelectionSlots[currentIndex].SelectSlot();
    }

    #endregion

    void ShowNextPage()
    {
        // With one page or none there is nothing to turn, so no sound plays and the slots stay as
        // they are.
        if (pageAmount <= 1) { return; }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

        currentPage++;

        // Check if we are on the last page to hide locked areas.
        if (currentPage >= pageAmount - 1)
        {
            // Paging clamps at the last page instead of wrapping. There only amountOfAreasUnlocked
            // - currentPage * amountPerPage slots hold areas: 7 areas on page index 2 leave 1
            // filled slot and 2 hidden ones.
            currentPage = pageAmount - 1;

            // Initialize unlocked slots.
            for (int i = 0; i < amountOfAreasUnlocked - (currentPage * amountPerPage); i++)
            {
                areaSelectionSlots[i].isLocked = false;
                areaSelectionSlots[i].gameObject.SetActive(true);
                areaSelectionSlots[i].DefineSlotGatheringArea(areasInfo[i + currentPage * amountPerPage]);
            }

            // Initialize lock slots.
            for (int i = amountOfAreasUnlocked - (currentPage * amountPerPage); i < amountPerPage; i++)
            {
                areaSelectionSlots[i].isLocked = true;
                areaSelectionSlots[i].gameObject.SetActive(false);
            }

            // Move the selection off a hidden slot.
            if (areaSelectionSlots[currentIndex].isLocked)
            {
                // A selector sitting on a slot that just became hidden moves to slot 0, which the
                // last page always fills.
                areaSelectionSlots[currentIndex].RemoveSelection();
                currentIndex = 0;
                areaSelectionSlots[currentIndex].SelectSlot();
            }
        }

        else
        {
            // Pages before the last are full, so every slot is filled. isLocked needs no reset
            // here, because a middle page can only be reached forward from an earlier, unlocked
            // page.
            for (int i = 0; i < amountPerPage; i++)
            {
                areaSelectionSlots[i].gameObject.SetActive(true);
                areaSelectionSlots[i].DefineSlotGatheringArea(areasInfo[i + currentPage * amountPerPage]);
            }
        }

        // Update page text.
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }
    void ShowPreviousPage()
    {
        if (pageAmount <= 1) { return; }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        // Paging clamps at page 0, so turning left on the first page still plays the sound and
        // refills the same areas.
        currentPage--;

        if (currentPage < 0)
        {
            currentPage = 0;
        }

        for (int i = 0; i < amountPerPage; i++)
        {
            // Every page before the last is full, so all slots are unlocked and reactivated, which
            // undoes the hiding done on the last page.
            areaSelectionSlots[i].isLocked = false;
            areaSelectionSlots[i].gameObject.SetActive(true);
            areaSelectionSlots[i].DefineSlotGatheringArea(areasInfo[i + currentPage * amountPerPage]);
        }

        // Update page text.
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }
}
