/*
 * Relays trigger contacts for a lightning rod. When an object tagged PlayerObject enters, it
 * creates a thread from the rod to that object if it is a voltaic sphere or another lightning rod.
 */
using UnityEngine;

public class LightningRodVoltaicChecker : MonoBehaviour
{
    public LightningRodReaction lightningRod;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            VoltaicSphereProjectile voltaicSphere = collision.GetComponent<VoltaicSphereProjectile>();
            if (voltaicSphere != null)
            {
                lightningRod.CreateNewThread(voltaicSphere.transform, 0);
            }

            LightningRodReaction rod = collision.GetComponent<LightningRodReaction>();
            if(rod != null)
            {
                lightningRod.CreateNewThread(rod.transform, 0);
            }
        }
    }
}
