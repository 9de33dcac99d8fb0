/*
 * Base class for a building's sub-menu, with empty virtual hooks for input, paging and activation.
 * Subclasses override only the hooks they need. Any hook left alone does nothing, so input can be
 * sent to any sub-menu safely. Only opening, closing, the overlay toggle and hiding have behaviour
 * here. They drive an Animator's "Show" and "Hide" states and toggle GameObjects.
 */
using UnityEngine;

public class BuildingSubMenu : MonoBehaviour
{
    public VillageManager villageManager;
    public VillageUIManager villageUIManager;
    public Animator animator;
    public GameObject outOfContextOverlay;

    void Start()
    {

    }

    public virtual void InitializeSubMenu()
    {

    }

    public virtual void OpenMenu()
    {
        // Layer 0 with normalized time 0 restarts "Show" from its first frame, even if it is
        // already playing.
        animator.Play("Show", 0, 0);
    }

    public virtual void PlayOpeningSound()
    {

    }

    public virtual void CloseMenu()
    {
        // Restarts "Hide" from its start. The object stays active until HideFinished runs.
        animator.Play("Hide", 0, 0);
    }

    public virtual void CloseInnerMenu()
    {

    }

    public virtual void OnSelectUI()
    {

    }

    public virtual void OnGoBack()
    {

    }

    public virtual void MoveSelectorLeft()
    {

    }

    public virtual void MoveSelectorRight()
    {

    }

    public virtual void MoveSelectorUp()
    {

    }

    public virtual void MoveSelectorDown()
    {

    }

    public virtual void TurnPageLeft()
    {

    }

    public virtual void TurnPageRight()
    {

    }

    public virtual void OnLeftTriggerPressed()
    {

    }

    public virtual void OnRightTriggerPressed()
    {

    }

    public virtual void OnRightBumperPressed()
    {

    }

    public virtual void ActivateSubMenu()
    {

    }

    public virtual void DeactivateSubMenu()
    {

    }

    public void ToggleOutOfContextOverlay(bool isActive)
    {
        outOfContextOverlay.SetActive(isActive);
    }

    /// <summary>
    /// Deactivates the whole sub-menu object. Overrides should call this base if they still want
    /// the menu hidden.
    /// </summary>
    protected virtual void HideFinished()
    {
        gameObject.SetActive(false);
    }
}
