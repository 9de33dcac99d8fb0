/*
 * Explosion hit area with an optional inner collider that deals bonus damage at the center,
 * enabled only when the bonus is positive and sized as a rounded-up fraction of the explosion's
 * damage.
 */
using UnityEngine;

public class VialExplosionCollider : WeaponDamageCollider
{
    public WeaponDamageCollider centerDamageCollider;

    public void SetCenterDamageCollider(float centerDamageBonus)
    {
        if (centerDamageBonus > 0f)
        {
            centerDamageCollider.gameObject.SetActive(true);
            centerDamageCollider.SetAttributes(Mathf.CeilToInt(damage * centerDamageBonus), 0f, critChance);
        }
    }

    public void DeactivateCenterDamageCollider()
    {
        centerDamageCollider.gameObject.SetActive(false);
    }
}
