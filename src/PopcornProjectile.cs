/*
 * Moves a thrown projectile in a straight line from where it stood when configured to a
 * destination over a set duration, while its collider carries the damage. DefineParameters must
 * run first: until then the movement flag stays false and FixedUpdate does nothing.
 */
using UnityEngine;

public class PopcornProjectile : MonoBehaviour
{
    public SoundEffectsManager soundEffectsManager;
    public GameObject damageEffect;

    public SkillDamageCollider damageCollider;

    Vector3 destination;
    bool isGoingToDestination;

    float elapsedThrownTime, thrownDuration;

    Vector3 startPosition;

    int skillDamage;
    float skillKnockback;
    float critChance;

    public void DefineParameters(Vector3 _destination, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance)
    {
        destination = _destination;
        thrownDuration = _thrownDuration;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        // The start is captured here, so the path begins wherever the object sits at configuration
        // time.
        startPosition = this.transform.position;

        damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        isGoingToDestination = true;

        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Popcorn_pop");
    }

    private void FixedUpdate()
    {
        ProcessMovement();
    }

    void ProcessMovement()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step; e.g. 0.5 s into a 2 s throw the
        // fraction is 0.25, and Lerp clamps it once it passes 1.
        if (isGoingToDestination)
        {
            // update the timer
            elapsedThrownTime += Time.deltaTime;

            // moves from the start position towards the destinarion
            this.transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);

            // if the projectile reached the destination
            if (Vector3.Distance(this.transform.position, destination) < 0.01f)
            {
                // Snapping within 0.01 units and clearing the flag ends the movement for good.
                isGoingToDestination = false;
                this.transform.position = destination;
            }
        }
    }
}
