/*
 * Feeds gold to GreatMaligmic: each Collectible-tagged trigger carrying a GoldCollectable adds its
 * goldAmount, then is reset and deactivated; objects lacking the component are ignored.
 */
using UnityEngine;

public class GoldCollectionCollider : MonoBehaviour
{
    public GreatMaligmic greatMaligmic;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Collectible"))
        {
            GoldCollectable collectable = collision.GetComponent<GoldCollectable>();
            if(collectable != null)
            {
                greatMaligmic.IncreaseGoldCollected(collectable.goldAmount);
                collectable.ResetCollectable();
                collectable.gameObject.SetActive(false);
            }
        }
    }
}
