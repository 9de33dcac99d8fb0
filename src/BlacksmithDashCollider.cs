/*
 * When the dash trigger touches a facility object while the blacksmith is armed and Workaholic is
 * learned, the facility fires an attack with the weapon's damage, no knockback and the player's
 * crit chance, and the weapon takes on the facility's elemental augment.
 */
using UnityEngine;

public class BlacksmithDashCollider : MonoBehaviour
{
    public Blacksmith blacksmith;
    public bool isWorkaholicLearned;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isWorkaholicLearned && collision.CompareTag("PlayerObject") && blacksmith.HasWeaponEquipped())
        {
            BlacksmithFacility blacksmithFacility = collision.GetComponent<BlacksmithFacility>();
            if (blacksmithFacility != null)
            {
                blacksmithFacility.SpawnAttack(blacksmith.GetCurrentWeapon().weaponDamage, 0, blacksmith.GetPlayerCritChance());
                blacksmith.ApplyElementalAugment(blacksmithFacility.augmentType);
            }
        }
    }
}
