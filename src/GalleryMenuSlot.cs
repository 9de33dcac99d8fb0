/*
 * Represents one gallery slot, which the menu refills on each page turn. It shows a statue sprite,
 * a selection sprite, and a lock icon while the statue is not yet sculpted.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryMenuSlot : MonoBehaviour
{
    public Image slotImage;

    public Image statueImage;

    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;

    public GameObject lockedSprite;

    public BlessingStatue blessingStatue;

    public bool isLocked;

    /// <summary>
    /// isLocked is set to the opposite of isUnlocked and drives the lock icon; the statue must be
    /// non-null.
    /// </summary>
    public void SetStatue(BlessingStatue statue, bool isUnlocked)
    {
        blessingStatue = statue;
        statueImage.enabled = true;
        statueImage.sprite = blessingStatue.statueSprite;

        if (isUnlocked)
        {
            lockedSprite.SetActive(false);
            isLocked = false;
        }
        else
        {
            lockedSprite.SetActive(true);
            isLocked = true;
        }

    }

    #region Appearance
    /// <summary>
    /// Clears the statue and the lock, so an empty slot never counts as locked when confirming or
    /// carving.
    /// </summary>
    public void RemoveRecipe()
    {
        statueImage.enabled = false;
        blessingStatue = null;

        isLocked = false;
        lockedSprite.SetActive(false);
    }

    public void SelectSlot()
    {
        slotImage.sprite = selectedSlotImage;
    }
    public void RemoveSelection()
    {
        slotImage.sprite = normalSlotImage;
    }

    /// <summary>
    /// Does nothing when the slot is already unlocked; otherwise it clears the flag and hides the
    /// lock icon.
    /// </summary>
    public void Unlock()
    {
        if(isLocked == false)
        {
            return;
        }

        isLocked = false;
        lockedSprite.SetActive(false);
    }
    #endregion
}
