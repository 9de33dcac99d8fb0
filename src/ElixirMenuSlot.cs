/*
 * A menu slot that shows an elixir icon, a selection sprite and a lock marker. isLocked always
 * mirrors the lockedSprite, set by SetElixir, cleared by RemoveElixir and cleared by Unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElixirMenuSlot : MonoBehaviour
{
    public Image slotImage;
    public Image elixirImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public GameObject lockedSprite;

    public Elixir elixir;
    public bool isLocked;

    /// <summary>
    /// The lock state is taken from the caller, so an unlocked elixir hides the lock marker and a
    /// locked one shows it. The elixir must not be null, because its sprite is read.
    /// </summary>
    public void SetElixir(Elixir _elixir, bool isUnlocked)
    {
        elixir = _elixir;
        elixirImage.enabled = true;
        elixirImage.sprite = elixir.elixirSprite;
        if(isUnlocked)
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

    /// <summary>
    /// Clears the elixir and resets the lock, so an empty slot is never shown as locked.
    /// </summary>
    public void RemoveElixir()
    {
        elixirImage.enabled = false;
        elixir = null;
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
    /// Does nothing on a slot that is already unlocked. It leaves the elixir and the selection
    /// sprite unchanged.
    /// </summary>
    public void Unlock()
    {
        if(isLocked)
        {
            isLocked = false;
            lockedSprite.SetActive(false);
        }
    }
}
