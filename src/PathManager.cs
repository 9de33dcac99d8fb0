/*
 * Drives the dotted path that links two map nodes. Update loops a jump animation over the pills
 * according to pathStatus. The RevealPath coroutines show the pills one by one with an increasing
 * PitchShift sound parameter, then activate and animate the target indicator, hint its exits and
 * notify the selection manager. While a coroutine runs, it sets isChangingState so Update pauses,
 * and the coroutine and Update share elapsedTime as their timer. SetPathState and HintPath change
 * the status and pill visibility directly, without animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathManager : MonoBehaviour {
    public List<PathPill> pathPills = new List<PathPill>(); //List containing all of the path pills that belongs to this path.
    /// <summary>
    /// Selects which looping animation Update runs; Secret runs none.
    /// </summary>
    public PathStatus pathStatus;

    public SoundEffectsManager soundEffectsManager;

    private float pillJumpDelay = 0.3f; //Time between each pill animation.
    private float overalDelay = 3f; //Time between the the loops of the animations.

    /// <summary>
    /// True during the pause after a full Revealed cycle; Update then only counts toward
    /// overalDelay.
    /// </summary>
    private bool isBetweenCycles;
    /// <summary>
    /// Set by the RevealPath coroutines for their whole run, so Update plays no animation
    /// meanwhile.
    /// </summary>
    private bool isChangingState;

    /// <summary>
    /// Shared timer: Update's animation steps and the RevealPath coroutines both add deltaTime to
    /// it and reset it, so a coroutine zeroes it when it starts.
    /// </summary>
    private float elapsedTime;
    /// <summary>
    /// Next pill to jump in the Revealed cycle; nothing outside the cycle resets it, so it carries
    /// over across reveals.
    /// </summary>
    private int currentIndex;

    private bool isRevealing;

    private void Start() {
    }

    /// <summary>
    /// An already Revealed path starts no coroutine, so this call then never reaches
    /// FinishedRevealingNewStage.
    /// </summary>
    public void RevealPathToStage(StageSelectionIndicator stageToBeRevealed, StageSelectionManager selectionManager) {
        if (pathStatus == PathStatus.Revealed) {
            return;
        }

        StartCoroutine(RevealPath(stageToBeRevealed, selectionManager));
    }

    /// <summary>
    /// Unlike RevealPathToStage, this has no Revealed check and always starts the coroutine.
    /// </summary>
    public void RevealPathToArea(AreaSelectionIndicator areaToBeRevealed, AreaSelectionManager selectionManager) {
        StartCoroutine(RevealPath(areaToBeRevealed, selectionManager));
    }

    /// <summary>
    /// Shows only the first pill, so pathPills needs at least one entry.
    /// </summary>
    public void HintPath() {
        pathStatus = PathStatus.Hidden;
        pathPills[0].Reveal();
    }

    /// <summary>
    /// Revealed has no case here, so switching to it leaves pill visibility as it is; Hidden leaves
    /// pill 0 untouched and hides the rest.
    /// </summary>
    public void SetPathState(PathStatus newState) {
        pathStatus = newState;

        switch(pathStatus) {
            case PathStatus.Secret:
                foreach(PathPill pill in pathPills) {
                    pill.Hide();
                }
                break;
            case PathStatus.Hidden:
                for(int i = 1; i < pathPills.Count; i++) {
                    pathPills[i].Hide();
                }
                break;
        }
    }

    /// <summary>
    /// isChangingState outranks everything, then the between-cycle pause, then the per-status
    /// animation.
    /// </summary>
    void Update() {
        if(!isChangingState) {
            if(isBetweenCycles) {
                ProcessCycleDelay();
                return;
            }

            switch(pathStatus) {
                case PathStatus.Secret:
                    break;
                case PathStatus.Hidden:
                    ProcessHiddenAnimation();
                    break;
                case PathStatus.Revealed:
                    ProcessRevealedAnimation();
                    break;
            }
        }
    }

    #region Update Methods
    //Handles the delay between animations.
    private void ProcessCycleDelay() {
        elapsedTime += Time.deltaTime;

        // With overalDelay 3, the pause ends on the first frame past 3 seconds, and the next frame
        // resumes the pill cycle.
        if(elapsedTime > overalDelay) {
            elapsedTime = 0f;
            isBetweenCycles = false;
        }
    }

    //Handles the animations of the path when its state is set to Revealed.
    private void ProcessRevealedAnimation() {
        elapsedTime += Time.deltaTime;

        // Each pill jumps once per step longer than pillJumpDelay; with 5 pills and 0.3 s, jumps
        // land at roughly 0.3, 0.6, 0.9, 1.2 and 1.5 s, then the 3 s pause starts.
        if(elapsedTime > pillJumpDelay) {
            elapsedTime = 0f;

            pathPills[currentIndex].Jump();

            currentIndex++;

            if(currentIndex >= pathPills.Count) {
                isBetweenCycles = true;
                currentIndex = 0;
            }
        }
    }

    //Handles the animations of the path when its state is set to Hide.
    private void ProcessHiddenAnimation() {
        elapsedTime += Time.deltaTime;

        if(elapsedTime > pillJumpDelay) {
            elapsedTime = 0f;

            // Only the first pill jumps, the one HintPath shows.
            pathPills[0].Jump();

            if(currentIndex >= pathPills.Count) {
                isBetweenCycles = true;
                currentIndex = 0;
            }
        }
    }
    #endregion

    #region Coroutines
    //Coroutine that reveals the path towards a selected stage
    private IEnumerator RevealPath(StageSelectionIndicator stageToBeRevealed, StageSelectionManager selectionManager) {
        // Blocks Update's animations and restarts the shared timer before the first pill waits.
        isChangingState = true;
        elapsedTime = 0f;

        // The sound parameter climbs by one per pill and is capped at 7: with 10 pills the values
        // are 0 to 6, then 7 for the remaining pills and for the final sound.
        float pitchShiftParameterIndex = 0f;

        for(int i = 0; i < pathPills.Count; i++) {
            // Waits pillJumpDelay of scaled time before each pill, so even the first pill appears
            // only after 0.3 s.
            while(elapsedTime < pillJumpDelay) {
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            pathPills[i].gameObject.SetActive(true);
            pathPills[i].Reveal();

            soundEffectsManager.PlaySoundWithParameter("event:/SFX/UI/StageSelection_NewPath", "PitchShift", pitchShiftParameterIndex);
            pitchShiftParameterIndex++;

            if(pitchShiftParameterIndex >= 7f) {
                pitchShiftParameterIndex = 7f;
            }

            elapsedTime = 0f;
        }

        // One more pillJumpDelay after the last pill before the target stage appears.
        while(elapsedTime < pillJumpDelay) {
            elapsedTime += Time.deltaTime;
            yield return null;
        }


        //Reveal Stage
        stageToBeRevealed.gameObject.SetActive(true);
        stageToBeRevealed.StartRevealAnimation();

        soundEffectsManager.PlaySoundWithParameter("event:/SFX/UI/StageSelection_NewPath", "PitchShift", pitchShiftParameterIndex);

        // Unlike the pill waits, this pause uses unscaled real time and is not affected by
        // Time.timeScale.
        yield return new WaitForSecondsRealtime(0.5f);

        stageToBeRevealed.HintStages();

        // Status and flag are restored before the manager is told, so Update's Revealed loop takes
        // over from here.
        pathStatus = PathStatus.Revealed;

        isChangingState = false;

        selectionManager.FinishedRevealingNewStage();
    }

    //Coroutine that reveals the path towards a selected area
    private IEnumerator RevealPath(AreaSelectionIndicator areaToBeRevealed, AreaSelectionManager selectionManager) {
        // Same sequence as the stage variant, ending with HintAreas and FinishedRevealingNewArea.
        isChangingState = true;
        elapsedTime = 0f;

        float pitchShiftParameterIndex = 0f;

        for(int i = 0; i < pathPills.Count; i++) {
            while(elapsedTime < pillJumpDelay) {
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            pathPills[i].gameObject.SetActive(true);
            pathPills[i].Reveal();

            soundEffectsManager.PlaySoundWithParameter("event:/SFX/UI/StageSelection_NewPath", "PitchShift", pitchShiftParameterIndex);
            pitchShiftParameterIndex++;

            if(pitchShiftParameterIndex >= 7f) {
                pitchShiftParameterIndex = 7f;
            }

            elapsedTime = 0f;
        }

        while(elapsedTime < pillJumpDelay) {
            elapsedTime += Time.deltaTime;
            yield return null;
        }


        //Reveal Area
        areaToBeRevealed.gameObject.SetActive(true);
        areaToBeRevealed.StartRevealAnimation();

        soundEffectsManager.PlaySoundWithParameter("event:/SFX/UI/StageSelection_NewPath", "PitchShift", pitchShiftParameterIndex);

        yield return new WaitForSecondsRealtime(0.5f);

        areaToBeRevealed.HintAreas();

        pathStatus = PathStatus.Revealed;

        isChangingState = false;

        selectionManager.FinishedRevealingNewArea();
    }
    #endregion
}
