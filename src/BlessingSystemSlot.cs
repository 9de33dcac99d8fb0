/*
 * Holds one display slot of the blessing menu: the statue it shows, whether the slot is still
 * locked, and the sprites the menu switches for highlighting.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlessingSystemSlot : MonoBehaviour
{
    public Image slotImage;

    public Image statueImage;

    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;

    public GameObject selectedArrow;

    public BlessingStatue blessingStatue;

    public bool isLocked;

    /// <summary>
    /// The statue must be non-null, since its sprite is read at once.
    /// </summary>
    public void SetStatue(BlessingStatue statue)
    {
        blessingStatue = statue;
        statueImage.enabled = true;
        statueImage.sprite = blessingStatue.statueSprite;
    }

    #region Appearance
    /// <summary>
    /// Empties the slot and also clears isLocked.
    /// </summary>
    public void RemoveRecipe()
    {
        statueImage.enabled = false;
        blessingStatue = null;

        isLocked = false;
    }

    public void SelectSlot()
    {
        slotImage.sprite = selectedSlotImage;
        selectedArrow.SetActive(true);
    }
    public void RemoveSelection()
    {
        slotImage.sprite = normalSlotImage;
        selectedArrow.SetActive(false);
    }
    #endregion
}
