/*
 * Trigger that hands characterTransform to the Collectable of any entering object tagged
 * Collectible.
 */
using UnityEngine;

public class CollectibleMagnet : MonoBehaviour
{
    public Transform characterTransform;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Collectible")) {
            collision.GetComponent<Collectable>().MagnetizeCollectible(characterTransform);
        }
    }
}
