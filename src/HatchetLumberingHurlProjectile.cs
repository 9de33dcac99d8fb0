/*
 * Spinning hatchet projectile that goes with Lumbering Hurl. SetParameters scales damage by charge
 * level and by the hatchet's dynamic-duo damage modifier, sets the start and end angles and starts
 * the spin. FixedUpdate then interpolates the z angle until the duration runs out and plays the
 * Stop animation. FinishedRotation destroys the object.
 */
using UnityEngine;

public class HatchetLumberingHurlProjectile : MonoBehaviour
{
    public Transform stakeSpriteTransform;
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    private Vector3 initialRotation;
    private Vector3 finalRotation;
    private float rotationDuration;
    private float rotationElapsedTime;
    private bool isRotating;
    private int chargeLevel;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
        if (!isRotating)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the sweep advances at
        // the physics rate.
        rotationElapsedTime += Time.deltaTime;
        // Vector3.Lerp clamps t at 1; sweeping from 30 to 390 over 1 s, a t of 0.5 gives 210.
        transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, rotationElapsedTime / rotationDuration);

        // Snapping to finalRotation removes any overshoot from the last step before the spin ends.
        if (rotationElapsedTime > rotationDuration)
        {
            soundEffectsManager.SetParameterForCurrentLoopingSound("End", 1);
            transform.eulerAngles = finalRotation;
            animator.Play("Stop");
            isRotating = false;
        }
    }

    public void SetParameters(Hatchet hatchet, int _damage, float _critChance, GameObject hitEffect, float _rotationDuration, float _initialRotation, float _finalRotation, int _chargeLevel)
    {
        chargeLevel = _chargeLevel;
        initialRotation = new Vector3(0, 0, _initialRotation);
        finalRotation = new Vector3(0, 0, _finalRotation);
        rotationDuration = _rotationDuration;

        // The charge multipliers are 1, 2.5 and 5, then the modifier is applied: damage 10 at
        // charge 2 with modifier 0.35 gives ceil(8.75) = 9. Charge levels outside 1 to 3 leave the
        // collider's attributes unset.
        if (_chargeLevel == 1)
        {
            skillDamageCollider.SetAttributes(Mathf.CeilToInt(_damage * hatchet.GetDynamicDuoDamageModifier()), 0, _critChance, hitEffect, true);
        }
        else if (_chargeLevel == 2)
        {
            skillDamageCollider.SetAttributes(Mathf.CeilToInt(_damage * 2.5f * hatchet.GetDynamicDuoDamageModifier()), 0, _critChance, hitEffect, true);
        }
        else if (_chargeLevel == 3)
        {
            skillDamageCollider.SetAttributes(Mathf.CeilToInt(_damage * 5 * hatchet.GetDynamicDuoDamageModifier()), 0, _critChance, hitEffect, true);
        }

        animator.SetFloat("chargeLevel", _chargeLevel);
        animator.Play("Rotate");
        transform.eulerAngles = initialRotation;
        isRotating = true;
    }

    void FinishedRotation()
    {
        Destroy(gameObject);
    }
}
