/*
 * Tells the parent Hatchet when this object becomes visible or invisible to any camera, using
 * Unity's renderer visibility callbacks.
 */
using UnityEngine;

public class OffScreenHatchetChecker : MonoBehaviour
{
    private Hatchet hatchet;

    private void Awake()
    {
        hatchet = GetComponentInParent<Hatchet>();
    }

    private void OnBecameVisible()
    {
        hatchet.SetOffScreenStatus(false);
    }

    private void OnBecameInvisible()
    {
        hatchet.SetOffScreenStatus(true);
    }
}
