/*
 * Holds the collect multiplier that ChestIdol sets; it is 1 by default.
 */
using UnityEngine;

public class CollectorCollider : MonoBehaviour
{
    public float collectableModifier = 1f;
}
