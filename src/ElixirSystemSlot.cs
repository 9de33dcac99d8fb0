/*
 * A slot that shows an elixir icon and a selected state. The selected state swaps the frame sprite
 * and toggles an arrow together. Unlike the menu slot, it has no lock marker. isLocked is only
 * reset, by RemoveElixir.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElixirSystemSlot : MonoBehaviour
{
    public Image slotImage;
    public Image elixirImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public GameObject selectedArrow;

    public Elixir elixir;
    public bool isLocked;

    /// <summary>
    /// Reads the elixir's sprite, so _elixir must not be null. It does not change selection or
    /// isLocked.
    /// </summary>
    public void SetElixir(Elixir _elixir)
    {
        elixir = _elixir;
        elixirImage.enabled = true;
        elixirImage.sprite = elixir.elixirSprite;
    }

    public void RemoveElixir()
    {
        elixirImage.enabled = false;
        elixir = null;
        isLocked = false;
    }

    /// <summary>
    /// The frame sprite and the arrow are always switched together here and in RemoveSelection.
    /// </summary>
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
}
