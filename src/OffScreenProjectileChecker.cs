/*
 * Turns the projectile's touch collider and, unless cannotStopAnimation is set, its parent
 * Animator off when its renderer leaves the screen, and on again when it becomes visible.
 */
using UnityEngine;

public class OffScreenProjectileChecker : MonoBehaviour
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
