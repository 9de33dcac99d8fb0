/*
 * Opens any cage that enters this trigger: a collider tagged PlayerObject that carries a
 * CageFishingCage gets OpenCage called.
 */
using UnityEngine;

public class CageFishingHarvestCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            CageFishingCage cage = collision.GetComponent<CageFishingCage>();
            if (cage != null)
            {
                cage.OpenCage();
            }
        }
    }
}
