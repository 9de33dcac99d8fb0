/*
 * Holds the damage collider that a hook's destination impact configures after spawning.
 */
using UnityEngine;

public class ElectricImpact : MonoBehaviour
{
    //Public Variables
    public SkillDamageCollider skillDamageCollider;

}
