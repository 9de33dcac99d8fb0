using UnityEngine;

/// <summary>
/// A stage object under the "SpecialEvent" tag that the player's damage colliders break.
/// </summary>
public class StageBreakableEvent : MonoBehaviour
{
    /// <summary>
    /// Called by each damage collider that touches the object; subclasses decide what breaking does.
    /// </summary>
    public virtual void Break()
    {
    }
}
