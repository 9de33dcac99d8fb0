/*
 * Merges touching pickups of the same material into the owning one by adding their materialAmount,
 * then resets and deactivates each absorbed pickup. Pickups that are gliding or magnetized, and
 * pickups with a different material ID, are skipped.
 */
using UnityEngine;

public class MaterialCombiningCollider : MonoBehaviour
{
    public MaterialCollectable collectable;

    private void Awake()
    {
        // A wider radius than the gold and experience combiners use.
        GetComponent<CircleCollider2D>().radius = 0.3f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Collectible"))
        {
            MaterialCollectable newCollectable = collision.GetComponent<MaterialCollectable>();

            if (newCollectable)
            {
                if (newCollectable.isLaunched || newCollectable.isMagnetized)
                    return;

                if (newCollectable.materialInfo.materialID == collectable.materialInfo.materialID)
                {
                    collectable.materialAmount += newCollectable.materialAmount;
                    newCollectable.ResetCollectable();
                    collision.gameObject.SetActive(false);
                }
            }
        }
    }
}
