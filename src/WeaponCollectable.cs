/*
 * Holds the weapon a pickup stands for, mirrors its type ID and legendary state into the animator,
 * and returns it on collection.
 */
using UnityEngine;

public class WeaponCollectable : MonoBehaviour
{
    public Animator animator;

    private ForgeableWeapon weapon;

    /// <summary>
    /// Defines weapon type and if weapon should be legendary or not.
    /// </summary>
    public void DefineWeapon(ForgeableWeapon _weapon)
    {
        weapon = _weapon;
        animator.SetFloat("weaponType", weapon.forgeableWeaponID);
        // For a non-legendary weapon, isLegendary keeps whatever value the animator already holds.
        if (weapon.IsLegendaryWeapon())
        {
            animator.SetFloat("isLegendary", 1f);
        }
    }

    /// <summary>
    /// Must follow DefineWeapon, because it marks the stored weapon itself as legendary as well as
    /// the animator.
    /// </summary>
    public void SetAsLegendary(float durabilitySpendInterval, int legendaryLevel)
    {
        animator.SetFloat("isLegendary", 1f);
        weapon.SetWeaponAsLegendary(durabilitySpendInterval, legendaryLevel);
    }

    public ForgeableWeapon CollectWeapon()
    {
        return weapon;
    }
}
