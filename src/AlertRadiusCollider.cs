/*
 * Remembers the Player-tagged collider that enters this trigger and exposes it through GetTarget.
 * On exit the target is cleared, unless alertStayForever is set, in which case the last detected
 * player stays as the target.
 */
using UnityEngine;

public class AlertRadiusCollider : MonoBehaviour
{
    private Transform target;

    public bool alertStayForever;

    public Transform GetTarget()
    {
        return target;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            target = collision.transform;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(!alertStayForever)
        {
            if (collision.CompareTag("Player"))
            {
                target = null;
            }
        }
    }
}
