/*
 * Arcing projectile that enables one thunder ray per requested count, gives each ray damage
 * attributes, and sets the animator's rotation speed. It flies at constant velocity for
 * thrownDuration while the ground circle grows, then snaps to its destination and plays Attack. It
 * plays Vanish once duration more seconds have passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticWoolProjectile : PlayerArchProjectile
{
    public Animator animator;
    public List<GameObject> thunderRays = new List<GameObject>();

    private float duration;
    private bool isVanishing;
    private float elapsedTime;

    public void DefineParameters(int damage, float knockback, float critChance, int amountOfThunderRays, int rotationSpeedMode, float _duration)
    {
        duration = _duration;
        for (int i = 0; i < amountOfThunderRays; i++)
        {
            thunderRays[i].SetActive(true);
            thunderRays[i].GetComponentInChildren<SkillDamageCollider>().SetAttributes(damage, knockback, critChance, true);
        }
        animator.SetFloat("rotationSpeed", rotationSpeedMode);
    }

    private void Update()
    {
        // The duration timer only runs after landing, because isGoingToDestination stays true
        // during flight and landing resets elapsedTime.
        if (!isVanishing && !isGoingToDestination)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > duration)
            {
                animator.Play("Vanish");
                isVanishing = true;
            }
        }
    }

    // Other methods
    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;

            circleArea.localScale = Vector2.Lerp(Vector3.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination removes any drift left by the constant-velocity
                // flight.
                transform.position = destination;
                elapsedTime = 0f;
                animator.Play("Attack");
            }
        }
    }
}
