/*
 * Trigger that, when an object tagged Collectible with an ExperienceCollectable enters it, hands
 * characterTransform to that collectible's MagnetizeCollectible.
 */
using UnityEngine;

public class ExpMagnet : MonoBehaviour
{
    public Transform characterTransform;
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Collectible"))
        {
            ExperienceCollectable collectible = collision.GetComponent<ExperienceCollectable>();
            if (collectible)
            {
                collectible.MagnetizeCollectible(characterTransform);
            }
        }
    }
}
