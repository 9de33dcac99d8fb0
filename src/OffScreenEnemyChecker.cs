/*
 * While the attached renderer is off-screen, switches off the touch collider and, unless
 * cannotStopAnimation is set, the parent Animator. Both are switched back on when it is visible
 * again.
 */
using UnityEngine;

public class OffScreenEnemyChecker : MonoBehaviour
{
    public bool cannotStopAnimation;
    public Collider2D touchCollider;

    Animator animator;

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
    }
    private void OnBecameVisible() //Makes sure the behaviour will not work when offscreen
    {
        touchCollider.enabled = true;
        if (!cannotStopAnimation)
        {
            animator.enabled = true;
        }
    }

    private void OnBecameInvisible()
    {
        touchCollider.enabled = false;
        if (!cannotStopAnimation)
        {
            animator.enabled = false;
        }
    }
}
