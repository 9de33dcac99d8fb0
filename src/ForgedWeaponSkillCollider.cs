/*
 * Skill damage collider that also carries an elemental augment type.
 */
using UnityEngine;

public class ForgedWeaponSkillCollider : SkillDamageCollider
{
    public ElementalAugmentType currentElementalAugment;
}
