/*
 * Represents one area on the map screen. It keeps the area's progress state, which is loaded from
 * and written back to SaveStateManager, and it drives the state of the area's paths and its own
 * visibility. The manager calls SetIndex on every area first and then Initialize, because
 * Initialize counts the states of the exit areas. Completing an area reveals one of its exits
 * through RevealArea, chosen by GameplayManager's exit index. Hovering or clicking an area reports
 * back to the shared AreaSelectionManager, which owns the actual selection and the scene changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;

public class AreaSelectionIndicator : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    public AreaSelectionManager areaSelectionManager;
    public AreaNavigationHelper navigationHelper;

    /// <summary>
    /// Plain, non-localized name. The manager compares it with GameplayManager's chosen area to
    /// reselect this area, and achievement calls receive it.
    /// </summary>
    public string areaName;
    public LocalizedString localizedAreaName;
    public Sprite normalSprite;
    public Sprite selectedSprite;
    public GameObject lockedSprite;
    /// <summary>
    /// Cached by Initialize only when isUnavailable is set, so StartRevealAnimation reads it only
    /// under the same condition.
    /// </summary>
    protected Animator lockedSpriteAnimator;

    public string nextSceneName;
    public SpriteRenderer areaSpriteRenderer;
    public Animator animator;
    /// <summary>
    /// Only Revealed, Completed and ExitsMissing let the area be hovered, clicked or reached by
    /// navigation. SetIndex may overwrite the inspector value with the saved one.
    /// </summary>
    public StageState state;
    /// <summary>
    /// Position in the manager's areas list, assigned by SetIndex. It also serves as the key for
    /// this area's saved state.
    /// </summary>
    public int areaIndex;

    public List<PathManager> paths = new List<PathManager>();
    /// <summary>
    /// Exit areas. CompleteArea reveals one of them per completion, and the area counts as fully
    /// Completed only once every exit is in an enterable state.
    /// </summary>
    public List<AreaSelectionIndicator> areasToRevealWhenCompleted = new List<AreaSelectionIndicator>();
    public List<AreaSelectionIndicator> secretAreas = new List<AreaSelectionIndicator>();
    /// <summary>
    /// An unavailable area can still be selected, but entering it shows the manager's notification
    /// instead of loading a scene. In Revealed state it also shows the locked sprite.
    /// </summary>
    public bool isUnavailable;
    public List<MaterialInfo> areaMaterials = new List<MaterialInfo>();

    /// <summary>
    /// Count of enterable exits, recomputed from scratch by CheckCompletedExits and shared by
    /// Initialize and CompleteArea.
    /// </summary>
    protected int amountOfExitsCompleted;

    //Set up area states
    public void Initialize()
    {
        // Expects SetIndex to have run on this area and on its exits, so that the state switch and
        // the exit count see saved values.
        if(isUnavailable)
        {
            lockedSpriteAnimator = lockedSprite.GetComponent<Animator>();
        }

        switch(state)
        {
            // Locked and Secret behave the same here: the paths are marked secret and the whole
            // area object is hidden. Hinted differs only in leaving the paths hidden rather than
            // secret.
            case StageState.Locked:
                {
                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Secret);
                    }
                    this.gameObject.SetActive(false);
                    break;
                }
            case StageState.Secret:
                {
                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Secret);
                    }
                    this.gameObject.SetActive(false);
                    break;
                }
            case StageState.Hinted:
                {
                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Hidden);
                    }
                    this.gameObject.SetActive(false);
                    break;
                }
            case StageState.Revealed:
                {
                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Revealed);
                    }
                    if(isUnavailable)
                    {
                        lockedSprite.SetActive(true);
                    }
                    break;
                }
            case StageState.Completed:
                {
                    CheckCompletedExits();

                    // Example: with 2 exits and only one of them Revealed, the count is 1, which
                    // is below 2, so the area is demoted to ExitsMissing. With no exits at all, 0
                    // >= 0 keeps it Completed.
                    if(amountOfExitsCompleted >= areasToRevealWhenCompleted.Count)
                    {
                        animator.SetFloat("isCompleted", 1f);
                    }
                    else
                    {
                        state = StageState.ExitsMissing;
                        // The demotion is saved, so later loads start directly in ExitsMissing.
                        SaveStateManager.instance.SaveAreaState(areaIndex, StageState.ExitsMissing);
                    }

                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Revealed);
                    }
                    break;
                }
            case StageState.ExitsMissing:
                {
                    // Only refreshes the exit count. The state is not promoted back to Completed
                    // here; that happens in CompleteArea.
                    CheckCompletedExits();

                    foreach(PathManager path in paths)
                    {
                        path.SetPathState(PathStatus.Revealed);
                    }
                    break;
                }
        }
    }

    
    //enable / disable the selection highlight
    public void ToggleSelection(bool isSelected)
    {
        if(isSelected)
        {
            areaSpriteRenderer.sprite = selectedSprite;
            // The manager deselects the previous area and calls back into this method. That nested
            // call returns early because the manager has already stored this index as current.
            areaSelectionManager.SetSelectedArea(areaIndex);
        }
        else
        {
            areaSpriteRenderer.sprite = normalSprite;
        }
    }

    public void SetIndex(int index)
    {
        areaIndex = index;

        // A result of -1 is treated as no saved entry, which leaves the inspector state in place.
        int savedState = SaveStateManager.instance.LoadAreaState(areaIndex);
        if(savedState != -1)
        {
            state = (StageState)savedState;
        }
    }

    //When the mouse hovers over, select the area
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover is ignored while the manager is revealing an area or changing scene.
        if(areaSelectionManager.IsChangingScene())
        {
            return;
        }

        if(state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing)
        {
            areaSelectionManager.PlayHoverSound();
            ToggleSelection(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // No scene-change guard is needed here because PerformAreaTransition checks it. That
        // method reads availability from the currently selected area and takes the scene name from
        // this call.
        if(state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing)
        {
            areaSelectionManager.PerformAreaTransition(nextSceneName);
        }
    }
    
    //Update the state of the area to hinted, and update the area's paths.
    public void HintArea()
    {
        state = StageState.Hinted;

        foreach(PathManager path in paths)
        {
            path.HintPath();
        }
        SaveStateManager.instance.SaveAreaState(areaIndex, StageState.Hinted);
    }

    //updates the state of the area to revealed, and updates the area's paths.
    public void RevealArea()
    {
        // Paths are revealed on every call, even for an area that is already enterable. Only the
        // saved state avoids being downgraded.
        foreach(PathManager path in paths)
        {
            path.RevealPathToArea(this, areaSelectionManager);
        }

        if(state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing)
        {
            return;
        }
        else
        {
            state = StageState.Revealed;
            SaveStateManager.instance.SaveAreaState(areaIndex, StageState.Revealed);
        }
    }

    public void CompleteArea()
    {
        // With no exits, completing the area marks it Completed straight away and reveals nothing.
        if(areasToRevealWhenCompleted.Count == 0)
        {
            state = StageState.Completed;
            SaveStateManager.instance.SaveAreaState(areaIndex, StageState.Completed);
        }
        else
        {
            CheckCompletedExits();

            // The exit picked by completedStageExitIndex is revealed only if it is still Hinted or
            // Locked. It is counted in advance because CheckCompletedExits ran before its reveal.
            if(areasToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Hinted || areasToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Locked)
            {
                amountOfExitsCompleted++;
                // Example: 3 exits, 1 already revealed, and the target is Hinted gives a count of
                // 2, which is below 3, so ExitsMissing is saved. If 2 were already revealed, the
                // count reaches 3 and the area is saved as Completed.
                if(amountOfExitsCompleted >= areasToRevealWhenCompleted.Count)
                {
                    state = StageState.Completed;
                    SaveStateManager.instance.SaveAreaState(areaIndex, StageState.Completed);
                }
                else
                {
                    SaveStateManager.instance.SaveAreaState(areaIndex, StageState.ExitsMissing);
                }


                AreaSelectionIndicator areaToReveal = areasToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex];
                areaToReveal.RevealArea();
            }
            else
            {
                // The target exit was already enterable, so there is nothing to reveal. This
                // releases the manager's input lock directly.
                areaSelectionManager.FinishedRevealingNewArea();
            }

        }
    }

    protected void CheckCompletedExits()
    {
        amountOfExitsCompleted = 0;
        foreach(AreaSelectionIndicator area in areasToRevealWhenCompleted)
        {
            // Only the three enterable states count; Hinted, Locked and Secret exits do not.
            if(area.state == StageState.Revealed || area.state == StageState.Completed || area.state == StageState.ExitsMissing)
            {
                amountOfExitsCompleted++;
            }
        }
    }

    /// <summary>
    /// For unavailable areas this requires Initialize to have cached lockedSpriteAnimator first.
    /// </summary>
    public void StartRevealAnimation()
    {
        animator.Play("Reveal");
        if(isUnavailable)
        {
            lockedSpriteAnimator.Play("Reveal");
        }
    }

    //Hints all connected areas
    public void HintAreas()
    {
        foreach(AreaSelectionIndicator area in areasToRevealWhenCompleted)
        {
            area.HintArea();
        }
    }

    public void RevealSecretArea()
    {
        // secretAreaIndexToOpen must be a valid index into secretAreas. The achievement receives
        // the name of the same secret area that was revealed.
        secretAreas[GameplayManager.instance.secretAreaIndexToOpen].RevealArea();
        SteamStatsManager.instance.EarnSecretAreaUnlockAchievement(secretAreas[GameplayManager.instance.secretAreaIndexToOpen].areaName);
    }

    public virtual string GetAreaName()
    {
        // Virtual so that subclasses can return a fixed display name instead of the localized one.
        return localizedAreaName.GetLocalizedString();
    }
}
