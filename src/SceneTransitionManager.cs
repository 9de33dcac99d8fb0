/*
 * Plays named Animator states for scene, hazard-reset, death and fade transitions. It exposes
 * flags that other code polls. Each Perform call sets isTransitioning, FinishedTransition clears
 * all flags, and FinishedFadeIn marks the fade-in as done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransitionManager : MonoBehaviour
{
    public Image blackScreen;
    public SpriteMask deathTransitionMask;

    private Animator animator;

    public bool isTransitioning;
    public bool isFadeInFinished;
    private bool isDeathTransition;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // The black screen image is enabled on wake; from then on the animations control what it
        // shows.
        blackScreen.enabled = true;
    }

    private void Update()
    {
    }

    public void PerformSceneTransition()
    {
        isTransitioning = true;
        isFadeInFinished = false;
        // Layer -1 with normalized time 0 starts the state from its first frame.
        animator.Play("SceneTransition", -1, 0f);
    }

    public void PerformResetHazardTransition()
    {
        isTransitioning = true;
        isFadeInFinished = false;
        animator.Play("ResetHazardTransition", -1, 0f);
    }

    public void PerformDeathTransition()
    {
        isTransitioning = true;
        isDeathTransition = true;

        animator.Play("DeathTransition");
    }

    public void PerformFadeOut()
    {
        isTransitioning = true;
        animator.Play("FadeOut");
    }

    public void PerformFadeIn()
    {
        isTransitioning = true;
        animator.Play("FadeIn");
    }

    /// <summary>
    /// Resets all three flags together, including any fade-in completion.
    /// </summary>
    public void FinishedTransition()
    {
        isTransitioning = false;
        isDeathTransition = false;
        isFadeInFinished = false;
    }

    public void FinishedFadeIn()
    {
        isFadeInFinished = true;
    }
}
