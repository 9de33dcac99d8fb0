/*
 * Merges touching gold pickups into the owning one by adding their goldAmount, then resets and
 * deactivates each absorbed pickup. Pickups still gliding or being magnetized are left alone.
 * Unlike the experience version, it does not set isTrigger itself.
 */
using UnityEngine;

public class GoldCombiningCollider : MonoBehaviour
{
    public GoldCollectable collectable;

    private void Awake()
    {
        GetComponent<CircleCollider2D>().radius = 0.23f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Collectible"))
        {
            GoldCollectable newCollectable = collision.GetComponent<GoldCollectable>();

            if(newCollectable)
            {
                if (newCollectable.isLaunched || newCollectable.isMagnetized)
                    return;

                collectable.goldAmount += collision.GetComponent<GoldCollectable>().goldAmount;
                newCollectable.ResetCollectable();
                collision.gameObject.SetActive(false);
            }
        }
    }
}
