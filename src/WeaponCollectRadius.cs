/*
 * When a collider tagged PlayerObject that carries a WeaponCollectable enters this trigger, it
 * hands that weapon to the Blacksmith and destroys the pickup.
 */
using UnityEngine;

public class WeaponCollectRadius : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            WeaponCollectable weaponCollectable = collision.GetComponent<WeaponCollectable>();
            Blacksmith blacksmith = StageManager.instance.player as Blacksmith;
            if (weaponCollectable != null)
            {
                // With a weapon already held, the pickup stays in the world and is not taken.
                if (!blacksmith.HasWeaponEquipped())
                {
                    blacksmith.CollectWeapon(weaponCollectable.CollectWeapon());
                    Destroy(weaponCollectable.gameObject);
                }
            }
        }
    }
}
