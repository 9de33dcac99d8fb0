/*
 * Swipe effect that forwards damage values and the watering-can level to its collider. It starts
 * either the Swipe1 or the Swipe2 animation from the beginning, as the caller chooses.
 */
using UnityEngine;

public class WateringCanWaterBurst : MonoBehaviour
{
    public WateringCanDamageCollider damageCollider;
    public GameObject damageEffect;

    Animator animator;

    void Awake()
    {
        // Awake runs during Instantiate for an active object, so DefineParameters can be called
        // right after instantiation.
        animator = GetComponent<Animator>();
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool isStartingWithAlternateAnimation, bool _isWaterBurstActive, int currentLevel)
    {
        damageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, damageEffect, true);
        damageCollider.wateringCanLevel = currentLevel;

        if (isStartingWithAlternateAnimation)
        {
            animator.Play("Swipe2", 0, 0);
        }
        else
        {
            animator.Play("Swipe1", 0, 0);
        }
    }
}
