/*
 * Wraps one path segment: Jump and Reveal play animator states, while Reveal and Hide toggle its
 * GameObject.
 */
using UnityEngine;

public class PathPill : MonoBehaviour {
    public Animator animator;

    public void Jump() {
        animator.Play("Jump");
    }

    public void Reveal() {
        gameObject.SetActive(true);
        animator.Play("Reveal");
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
