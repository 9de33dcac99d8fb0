/*
 * Caches the Collider2D and Collectable found on this object or its parents, and receives Unity's
 * callbacks when its renderer becomes visible or invisible.
 */
using UnityEngine;

public class OffScreenCollectableChecker : MonoBehaviour
{
    Collectable collectable;
    Collider2D collectableCollider;

    private void Awake()
    {
        collectableCollider = GetComponentInParent<Collider2D>();
        collectable = GetComponentInParent<Collectable>();
    }

    void OnBecameVisible()
    {
    }

    void OnBecameInvisible()
    {
    }
}
