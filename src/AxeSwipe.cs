/*
 * Passes the charge level to the swipe's animator, which Awake caches before DefineParameters
 * runs.
 */
using UnityEngine;

public class AxeSwipe : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DefineParameters(int chargeLevel)
    {
        animator.SetFloat("chargeLevel", chargeLevel);
    }
}
