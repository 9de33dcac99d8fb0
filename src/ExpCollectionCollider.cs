/*
 * Feeds experience to a CorruptedAdventurer: each Collectible-tagged trigger carrying an
 * ExperienceCollectable adds its expAmount, then is reset and deactivated; objects lacking the
 * component are ignored.
 */
using UnityEngine;

public class ExpCollectionCollider : MonoBehaviour
{
    public CorruptedAdventurer adventurer;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Collectible"))
        {
            ExperienceCollectable collectable = collision.GetComponent<ExperienceCollectable>();
            if (collectable != null)
            {
                adventurer.IncreaseExpCollected(collectable.expAmount);
                collectable.ResetCollectable();
                collectable.gameObject.SetActive(false);
            }
        }        
    }
}
