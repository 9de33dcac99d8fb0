/*
 * Controls one stage node on the stage-selection map and the paths leading to it. SetIndex loads
 * the node's saved StageState. Initialize turns that state, its exits' states and the saved states
 * of path origins into node visibility, path visibility and completion display. When all exits are
 * reached, Initialize promotes the node to Completed and writes that back to the save. After a
 * completion, CompleteStage counts the exit chosen by GameplayManager and calls RevealStage on it,
 * which starts PathManager reveal coroutines that later activate the exit, hint its own exits and
 * notify StageSelectionManager. Pointer events select and enter reachable nodes, and
 * CheckForStageBuff puts a weighted random buff on completed ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;

public class StageSelectionIndicator : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler  {
    //General Stuff
    public StageType stageType;
    /// <summary>
    /// Receives selection, hover sounds, scene transitions and the finished-reveal notifications
    /// from this node.
    /// </summary>
    public StageSelectionManager stageSelectionManager;

    /// <summary>
    /// Used when hasMultipleEntrances is false; otherwise mulipleEntrancesPathsInfo is used, where
    /// each path is paired with its origin stage so it can be shown according to that origin's
    /// saved state.
    /// </summary>
    public List<PathManager> paths = new List<PathManager>(); //List containing all Paths towards this indicator
    public List<PathInfo> mulipleEntrancesPathsInfo = new List<PathInfo>(); //List containing all Paths towards this indicator
    public StageNavigationHelper navigationHelper;

    /// <summary>
    /// Display name; replaced by the localized special name during Initialize when hasSpecialName
    /// is set.
    /// </summary>
    public string areaName;

    public GameObject lockedSprite;
    /// <summary>
    /// Scene passed to PerformAreaTransition when this node is clicked.
    /// </summary>
    public string nextSceneName;
    public SpriteRenderer areaSpriteRenderer;

    public Animator animator;

    //Completing Stage Stuff
    public List<StageSelectionIndicator> stagesToRevealWhenCompleted = new List<StageSelectionIndicator>(); //List containing all StageSelectionIndicator that get revealed when this stage is completed 
                                                                                                    //(spares the need for multiple indicator sprites for exits that are coming from the same indicator).

    //Buff stuff
    public StageBuff currentBuff;
    /// <summary>
    /// Particle objects switched on by SetStageBuff; nothing in this class switches them off again.
    /// </summary>
    public GameObject goldBuffParticle;
    public GameObject materialBuffParticle;
    public GameObject fieldBuffParticle;

    //Second entrance stage stuff
    public bool hasMultipleEntrances;

    //Achievement Stuff
    public bool hasAchievementForCompleting;

    //Material Stuff
    public List<MaterialInfo> areaMaterials = new List<MaterialInfo>();

    //Mail Stuff
    public bool hasMailForCompleting;
    /// <summary>
    /// Letters, news and tips marked discovered by UnlockMail when this stage completes.
    /// </summary>
    public List<Letter> lettersForCompleting = new List<Letter>();
    public List<News> newsForCompleting = new List<News>();
    public List<Secret> tipsForCompleting = new List<Secret>();


    /// <summary>
    /// Overwritten by SetIndex when the save holds an entry for this stageIndex.
    /// </summary>
    public StageState state;
    /// <summary>
    /// Unavailable nodes show lockedSprite once reachable, and only for these is its Animator
    /// cached in Initialize.
    /// </summary>
    public bool isUnavailable;
    /// <summary>
    /// Key of this node in the save data, within the area given by
    /// GameplayManager.GetChosenAreaIndex.
    /// </summary>
    public int stageIndex;

    public bool ignoreForAreaCompletionAchievement;

    public bool hasSpecialName;
    public LocalizedString specialLocalizedName;

    /// <summary>
    /// Serialized, but CheckCompletedExits recomputes it before every use in this class.
    /// </summary>
    [SerializeField]
    protected int amountOfExitsCompleted = 0;

    /// <summary>
    /// Null unless Initialize ran with isUnavailable set; StartRevealAnimation relies on that.
    /// </summary>
    protected Animator lockedSpriteAnimator;

    /// <summary>
    /// Applies the loaded state to the scene: Locked, Secret and Hinted nodes are deactivated, and
    /// the reachable states may be rewritten and saved once exit counts are known. It reads the
    /// exits' state fields, so the counts reflect whatever those indicators hold at this moment.
    /// </summary>
    public virtual void Initialize() {
        if (isUnavailable) {
            lockedSpriteAnimator = lockedSprite.GetComponent<Animator>();
        }

        // The localized name replaces areaName once, here.
        if(hasSpecialName) {
            areaName = specialLocalizedName.GetLocalizedString();
        }

        switch (state) {
            // Locked and Secret are handled the same way: every entrance path goes Secret and the
            // node is hidden.
            case StageState.Locked:
                if(hasMultipleEntrances) {
                    foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                        pathInfo.path.SetPathState(PathStatus.Secret);
                    }
                }
                else {
                    foreach(PathManager path in paths) {
                        path.SetPathState(PathStatus.Secret);
                    }
                }

                gameObject.SetActive(false);
                break;
            case StageState.Secret:
                if(hasMultipleEntrances) {
                    foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                        pathInfo.path.SetPathState(PathStatus.Secret);
                    }
                }
                else {
                    foreach(PathManager path in paths) {
                        path.SetPathState(PathStatus.Secret);
                    }
                }

                gameObject.SetActive(false);
                break;
            // A hinted node stays inactive; only its paths change. With multiple entrances, only
            // paths whose origin is saved as Revealed or ExitsMissing get Hidden status, and the
            // rest go Secret.
            case StageState.Hinted:
                if(hasMultipleEntrances) {
                    foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                        if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed || GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                            pathInfo.path.SetPathState(PathStatus.Hidden);
                        }
                        else {
                            pathInfo.path.SetPathState(PathStatus.Secret);
                        }
                    }
                }
                else {
                    foreach(PathManager path in paths) {
                        path.SetPathState(PathStatus.Hidden);
                    }
                }

                gameObject.SetActive(false);
                break;
            case StageState.Revealed:
                // Revealed with exits is promoted only when every exit is reached. Example: 3
                // exits, 2 of them Revealed, gives a count of 2, so the node stays Revealed; with
                // all 3 reached it becomes Completed.
                CheckCompletedExits();

                if (stagesToRevealWhenCompleted.Count > 0) {
                    if (amountOfExitsCompleted >= stagesToRevealWhenCompleted.Count) {
                        animator.SetFloat("isCompleted", 1f);
                        state = StageState.Completed;
                        // The promotion is saved at once, so later loads start from Completed.
                        SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Completed);

                        // The achievement needs a difficulty other than Easy; the area and stage
                        // passed come from GameplayManager's current choice, not from this node.
                        if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                            SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
                        }

                        if(hasMailForCompleting) {
                            UnlockMail();
                        }

                        // Per-origin rule used throughout: an origin that is Completed or
                        // ExitsMissing reveals the path, an origin that is Revealed gives Hidden,
                        // and anything else gives Secret.
                        if(hasMultipleEntrances) {
                            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                    pathInfo.path.SetPathState(PathStatus.Hidden);
                                }
                                else {
                                    pathInfo.path.SetPathState(PathStatus.Secret);
                                }
                            }
                        }
                        else {
                            foreach(PathManager path in paths) {
                                path.SetPathState(PathStatus.Revealed);
                            }
                        }
                    }
                    else {
                        if(hasMultipleEntrances) {
                            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                    pathInfo.path.SetPathState(PathStatus.Hidden);
                                }
                                else {
                                    pathInfo.path.SetPathState(PathStatus.Secret);
                                }
                            }
                        }
                        else {
                            foreach(PathManager path in paths) {
                                path.SetPathState(PathStatus.Revealed);
                            }
                        }

                        // The locked overlay is shown only while the node has not become
                        // Completed.
                        if(isUnavailable) {
                            lockedSprite.SetActive(true);
                        }
                    }
                }
                else {
                    if(hasMultipleEntrances) {
                        foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                            if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                pathInfo.path.SetPathState(PathStatus.Hidden);
                            }
                            else {
                                pathInfo.path.SetPathState(PathStatus.Secret);
                            }
                        }
                    }
                    else {
                        foreach(PathManager path in paths) {
                            path.SetPathState(PathStatus.Revealed);
                        }
                    }

                    if (isUnavailable) {
                        lockedSprite.SetActive(true);
                    }
                }
                break;
            // Completed nodes grant the achievement and mail on every Initialize, so those calls
            // repeat on each load.
            case StageState.Completed:
                if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                    SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
                }

                if(hasMailForCompleting) {
                    UnlockMail();
                }

                // A Completed node whose exits are not all reached is demoted. Example: 2 exits
                // with only one Revealed gives 1 < 2, so the state becomes ExitsMissing and is
                // saved, and isCompleted is not set.
                CheckCompletedExits();

                if (stagesToRevealWhenCompleted.Count > 0) {
                    if (amountOfExitsCompleted >= stagesToRevealWhenCompleted.Count) {
                        animator.SetFloat("isCompleted", 1f);
                    }
                    else {
                        state = StageState.ExitsMissing;
                        SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.ExitsMissing);
                    }

                    if(hasMultipleEntrances) {
                        foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                            if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                pathInfo.path.SetPathState(PathStatus.Hidden);
                            }
                            else {
                                pathInfo.path.SetPathState(PathStatus.Secret);
                            }
                        }
                    }
                    else {
                        foreach(PathManager path in paths) {
                            path.SetPathState(PathStatus.Revealed);
                        }
                    }
                }
                else {
                    // With no exits there is nothing to count, so the node always shows as
                    // completed.
                    animator.SetFloat("isCompleted", 1f);

                    if(hasMultipleEntrances) {
                        foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                            if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                pathInfo.path.SetPathState(PathStatus.Hidden);
                            }
                            else {
                                pathInfo.path.SetPathState(PathStatus.Secret);
                            }
                        }
                    }
                    else {
                        foreach(PathManager path in paths) {
                            path.SetPathState(PathStatus.Revealed);
                        }
                    }
                }
                break;
            // ExitsMissing is checked again on each load: it becomes Completed once every exit is
            // reached, and at once if there are no exits.
            case StageState.ExitsMissing:
                CheckCompletedExits();

                if(stagesToRevealWhenCompleted.Count > 0) {
                    if(amountOfExitsCompleted >= stagesToRevealWhenCompleted.Count) {
                        animator.SetFloat("isCompleted", 1f);
                        state = StageState.Completed;
                        SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Completed);

                        if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                            SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
                        }

                        if(hasMailForCompleting) {
                            UnlockMail();
                        }

                        if(hasMultipleEntrances) {
                            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                    pathInfo.path.SetPathState(PathStatus.Hidden);
                                }
                                else {
                                    pathInfo.path.SetPathState(PathStatus.Secret);
                                }
                            }
                        }
                        else {
                            foreach(PathManager path in paths) {
                                path.SetPathState(PathStatus.Revealed);
                            }
                        }
                    }
                    else {
                        // Exits still missing: achievement and mail are granted anyway, and the
                        // state is left unchanged.
                        if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                            SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
                        }

                        if(hasMailForCompleting) {
                            UnlockMail();
                        }

                        if(hasMultipleEntrances) {
                            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                    pathInfo.path.SetPathState(PathStatus.Revealed);
                                }
                                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                    pathInfo.path.SetPathState(PathStatus.Hidden);
                                }
                                else {
                                    pathInfo.path.SetPathState(PathStatus.Secret);
                                }
                            }
                        }
                        else {
                            foreach(PathManager path in paths) {
                                path.SetPathState(PathStatus.Revealed);
                            }
                        }
                    }
                }
                else {
                    animator.SetFloat("isCompleted", 1f);
                    state = StageState.Completed;
                    SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Completed);

                    if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                        SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
                    }

                    if(hasMailForCompleting) {
                        UnlockMail();
                    }

                    if(hasMultipleEntrances) {
                        foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                            if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                                pathInfo.path.SetPathState(PathStatus.Revealed);
                            }
                            else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed) {
                                pathInfo.path.SetPathState(PathStatus.Hidden);
                            }
                            else {
                                pathInfo.path.SetPathState(PathStatus.Secret);
                            }
                        }
                    }
                    else {
                        foreach(PathManager path in paths) {
                            path.SetPathState(PathStatus.Revealed);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Counts exits already reached, meaning Revealed, Completed or ExitsMissing; Hinted, Locked
    /// and Secret exits don't count. The reset comes first, so repeated calls don't add up.
    /// </summary>
    protected void CheckCompletedExits() {
        amountOfExitsCompleted = 0;

        foreach (StageSelectionIndicator exit in stagesToRevealWhenCompleted) {
            if (exit.state == StageState.Revealed || exit.state == StageState.Completed  || exit.state == StageState.ExitsMissing) {
                amountOfExitsCompleted++;
            }
        }
    }

    /// <summary>
    /// Selecting also reports this index to the manager; deselecting only updates the animator.
    /// </summary>
    public void ToggleSelection(bool isSelected) {
        if (isSelected) {
            animator.SetFloat("isSelected", 1f);
            stageSelectionManager.SetSelectedStage(stageIndex);
        }
        else {
            animator.SetFloat("isSelected", 0f);
        }
    }

    /// <summary>
    /// A -1 result leaves the serialized state in place; any other value is cast to StageState.
    /// </summary>
    public void SetIndex(int index) {
        stageIndex = index;

        int loadedState = SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex);

        if(loadedState != -1) {
            state = (StageState)loadedState;
        }
    }

    /// <summary>
    /// Hover is ignored during a scene change and on nodes that are not Revealed, Completed or
    /// ExitsMissing.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        if(stageSelectionManager.IsChangingScene()) {
            return;
        }

        if (state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing) {
            stageSelectionManager.PlayHoverSound();
            ToggleSelection(true);
        }
    }

    /// <summary>
    /// The boss flag is written in both branches, so a value left from an earlier click never
    /// carries over; then the transition to nextSceneName starts.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData) {
        if (state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing) {
            if(stageType == StageType.Boss) {
                GameplayManager.instance.isAreaBossStage = true;
            }
            else {
                GameplayManager.instance.isAreaBossStage = false;
            }

            stageSelectionManager.PerformAreaTransition(nextSceneName, false);
        }
    }

    /// <summary>
    /// Paths hint first; the state then drops to Hinted only if the node is not already reachable,
    /// so a reachable node is never downgraded.
    /// </summary>
    public void HintStage() {
        if(hasMultipleEntrances) {
            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Revealed || GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                    pathInfo.path.HintPath();
                }
            }
        }
        else {
            foreach(PathManager path in paths) {
                path.HintPath();
            }
        }

        if (state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing) {
            return;
        }
        else {
            state = StageState.Hinted;
            SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Hinted);
        }
    }

    /// <summary>
    /// Starts one reveal coroutine per qualifying path; with multiple entrances, only paths from
    /// origins saved as Completed or ExitsMissing. Each coroutine later activates this node, hints
    /// its exits and calls FinishedRevealingNewStage.
    /// </summary>
    public void RevealStage() {
        if(hasMultipleEntrances) {
            foreach(PathInfo pathInfo in mulipleEntrancesPathsInfo) {
                if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.Completed) {
                    pathInfo.path.RevealPathToStage(this, stageSelectionManager);
                }
                else if(GetPathOriginStageState(pathInfo.pathOrigin.stageIndex) == StageState.ExitsMissing) {
                    pathInfo.path.RevealPathToStage(this, stageSelectionManager);
                }
            }
        }
        else {
            foreach(PathManager path in paths) {
                path.RevealPathToStage(this, stageSelectionManager);
            }
        }

        // An already reachable node notifies the manager at once, since RevealPathToStage skips
        // paths that are already in Revealed status.
        if(state == StageState.Revealed || state == StageState.Completed || state == StageState.ExitsMissing) {
            stageSelectionManager.FinishedRevealingNewStage();
        }
        else {
            // The state is set and saved right away, while the reveal animation is still running
            // in the coroutines.
            state = StageState.Revealed;
            SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Revealed);
        }
    }

    /// <summary>
    /// Called by PathManager after the node has been activated; the locked overlay animates with it
    /// when isUnavailable is set.
    /// </summary>
    public void StartRevealAnimation() {
        animator.Play("Reveal");

        if (isUnavailable) {
            lockedSpriteAnimator.Play("Reveal");
        }
    }

    /// <summary>
    /// Hints every exit, reachable or not; HintStage itself keeps reachable exits from being
    /// downgraded.
    /// </summary>
    public void HintStages() {
        foreach (StageSelectionIndicator exit in stagesToRevealWhenCompleted) {
            exit.HintStage();
        }
    }

    /// <summary>
    /// Handles the return from a finished stage. With no exits, the node completes and notifies the
    /// manager directly. Otherwise the exit at GameplayManager.completedStageExitIndex decides what
    /// happens next, and that index must be valid for stagesToRevealWhenCompleted.
    /// </summary>
    public void CompleteStage() {
        if (stagesToRevealWhenCompleted.Count == 0) {
            state = StageState.Completed;
            animator.Play("Complete");
            animator.SetFloat("isCompleted", 1f);
            // Like Initialize, these grants check difficulty and
            // hasAchievementForCompleting.
            if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
            }
            SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Completed);
            stageSelectionManager.FinishedRevealingNewStage();

            if(hasMailForCompleting) {
                UnlockMail();
            }
        }
        else {
            CheckCompletedExits();
            if(hasAchievementForCompleting && GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy) {
                SteamStatsManager.instance.EarnStageCompleteAchievement(GameplayManager.instance.GetChosenArea(), GameplayManager.instance.GetChosenStage());
            }

            if(hasMailForCompleting) {
                UnlockMail();
            }

            // An exit still Hinted or Locked was not counted by CheckCompletedExits, so taking it
            // adds one. Example: 3 exits with one already Revealed gives 1, and taking a Hinted
            // exit makes 2 < 3, so ExitsMissing is saved and that exit is revealed. If two exits
            // were already reached, the count reaches 3 and the node becomes Completed.
            if (stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Hinted || stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Locked) {
                amountOfExitsCompleted++;

                if (amountOfExitsCompleted >= stagesToRevealWhenCompleted.Count) {
                    state = StageState.Completed;
                    animator.Play("Complete");
                    animator.SetFloat("isCompleted", 1f);
                    SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.Completed);
                }
                else {
                    // Only the save is set to ExitsMissing; the state field keeps its current
                    // value until the next load.
                    SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.ExitsMissing);
                    stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].RevealStage();
                }
            }
            else if (stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Revealed || stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.Completed || stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].state == StageState.ExitsMissing) {
                // An exit already reached adds nothing, and RevealStage on it notifies the manager
                // immediately.
                SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stageIndex, StageState.ExitsMissing);
                stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].RevealStage();
            }
            else {
                // Exits in any other state, such as Secret, end the sequence without revealing
                // anything.
                stageSelectionManager.FinishedRevealingNewStage();
                stageSelectionManager.StageCompleteAnimationFinished();
            }
        }
    }

    /// <summary>
    /// Indexed by the same completedStageExitIndex as stagesToRevealWhenCompleted.
    /// </summary>
    public List<StageSelectionIndicator> secretStages = new List<StageSelectionIndicator>();

    public void RevealSecretStage() {
        secretStages[GameplayManager.instance.completedStageExitIndex].RevealStage();
    }

    /// <summary>
    /// Reveals the chosen exit, then reports the complete animation as finished; the index must be
    /// valid whenever exits exist.
    /// </summary>
    private void CompleteAnimationFinished() {
        if (stagesToRevealWhenCompleted.Count == 0) {
            stageSelectionManager.StageCompleteAnimationFinished();
        }
        else {
            stagesToRevealWhenCompleted[GameplayManager.instance.completedStageExitIndex].RevealStage();
            stageSelectionManager.StageCompleteAnimationFinished();
        }
    }

    /// <summary>
    /// Only Completed nodes can get a buff, with probability stageBuffChance, followed by a
    /// weighted pick. Example: weights Gold 1 and Material 3 give a total of 4, and a roll of 2.5
    /// passes step 1 and stops at step 4, so Material is chosen. A roll equal to the total matches
    /// nothing and falls back to index 0, and an empty list throws.
    /// </summary>
    public virtual void CheckForStageBuff(float stageBuffChance, List<StageBuffInfo> stageBuffSpawnChances) {
        if(state == StageState.Completed) {
            if(Random.Range(0f, 1f) < stageBuffChance) {
                float totalBuffSpawnChance = 0f;
                int chosenBuffIndex = 0;

                for(int i = 0; i < stageBuffSpawnChances.Count; i++) {
                    totalBuffSpawnChance += stageBuffSpawnChances[i].buffChance;
                }

                float decider = Random.Range(0f, totalBuffSpawnChance);
                float step = 0f;

                for(int i = 0; i < stageBuffSpawnChances.Count; i++) {
                    step += stageBuffSpawnChances[i].buffChance;

                    if(decider < step) {
                        chosenBuffIndex = i;
                        break;
                    }
                }

                SetStageBuff(stageBuffSpawnChances[chosenBuffIndex].buffType);
            }
        }
    }

    /// <summary>
    /// Stores the buff and turns on its particle; particles already active stay on, and None
    /// changes no particle.
    /// </summary>
    public void SetStageBuff(StageBuff buff) {
        currentBuff = buff;

        switch(buff) {
            case StageBuff.Gold:
                goldBuffParticle.SetActive(true);
                break;
            case StageBuff.Material:
                materialBuffParticle.SetActive(true);
                break;
            case StageBuff.Field:
                fieldBuffParticle.SetActive(true);
                break;
            case StageBuff.None:
                break;
        }
    }

    /// <summary>
    /// Reads another node's state from the save rather than from its indicator, so it reflects only
    /// what has been saved in the chosen area.
    /// </summary>
    private StageState GetPathOriginStageState(int pathOriginStateIndex) {
        return (StageState)SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), pathOriginStateIndex);
    }

    /// <summary>
    /// Marks each letter, news item and tip for this stage as discovered by id; each completion
    /// branch calls it, so it can run many times.
    /// </summary>
    private void UnlockMail() {
        foreach(Letter letter in lettersForCompleting) {
            SaveStateManager.instance.DiscoverLetter(letter.id);
        }

        foreach(News news in newsForCompleting) {
            SaveStateManager.instance.DiscoverNews(news.id);
        }

        foreach(Secret tip in tipsForCompleting) {
            SaveStateManager.instance.DiscoverSecret(tip.id);
        }
    }
}
