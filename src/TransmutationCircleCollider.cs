/*
 * Passes trigger contacts from objects tagged Collectible to the TransmutationCircle, choosing the
 * conversion by collectable type.
 */
using UnityEngine;

public class TransmutationCircleCollider : MonoBehaviour
{
    public TransmutationCircle transmutationCircle;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Collectible"))
        {
            Collectable collectable = collision.GetComponent<Collectable>();

            // A collectable that reports itself as new returns before any conversion, so nothing
            // about it changes on this contact.
            if (collectable.IsNewCollectable())
            {
                return;
            }

            // Other collectable types are left untouched. Each cast depends on collectableType
            // matching the component's actual class.
            if (collectable.collectableType == CollectableType.Gold)
            {
                transmutationCircle.ConvertGoldToExp(collectable as GoldCollectable);
            }
            else if (collectable.collectableType == CollectableType.Exp)
            {
                transmutationCircle.ConvertExpToGold(collectable as ExperienceCollectable);
            }
            else if(collectable.collectableType == CollectableType.Material)
            {
                transmutationCircle.ConvertMaterial(collectable as MaterialCollectable);
            }
        }
    }
}
