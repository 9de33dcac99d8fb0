/*
 * Lets one experience pickup absorb others it touches: their exp is added to the owner, and each
 * absorbed pickup is reset and deactivated. Pickups that are still gliding or being magnetized are
 * skipped.
 */
using UnityEngine;

public class ExperienceCombiningCollider : MonoBehaviour
{
    public ExperienceCollectable collectable;
        
    private void Awake()
    {
        // Set in code, so these values override the prefab's radius and trigger setting.
        GetComponent<CircleCollider2D>().radius = 0.23f;
        GetComponent<CircleCollider2D>().isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Collectible"))
        {
            ExperienceCollectable newCollectable = collision.GetComponent<ExperienceCollectable>();

            if(newCollectable)
            {
                if (newCollectable.isLaunched || newCollectable.isMagnetized)
                    return;

                collectable.expAmount += collision.GetComponent<ExperienceCollectable>().expAmount;
                newCollectable.ResetCollectable();
                collision.gameObject.SetActive(false);
            }
        }
    }
}
