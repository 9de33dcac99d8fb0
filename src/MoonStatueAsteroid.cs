/*
 * Orbits a damaging meteorite around a statue. The object spins on Z while its child
 * meteoriteTransform sits at a fixed local X offset, so the child traces a circle with that
 * radius. SetParameters starts the spin and configures the damage collider, and StopMeteorite ends
 * it.
 */
using UnityEngine;

public class MoonStatueAsteroid : MonoBehaviour
{
    public Transform meteoriteTransform;
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;
    private Vector3 initialRotation;
    private Vector3 finalRotation;
    private float rotationDuration;
    private float rotationElapsedTime;
    private bool isRotating;
    private Transform statueTransform;
    private float knockback;
    private float critChance;
    private GameObject damageEffect;
    private void FixedUpdate()
    {
        if (isRotating)
        {
            rotationElapsedTime += Time.deltaTime;
            // Lerp clamps its factor at 1, and once the elapsed time passes the duration the timer
            // restarts. Because the final and initial angles differ by 360, the snap back is
            // seamless; for example, 0 to 360 over 2 seconds repeats every 2 seconds.
            transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, rotationElapsedTime / rotationDuration);
            if (rotationElapsedTime > rotationDuration)
            {
                rotationElapsedTime = 0f;
                transform.eulerAngles = finalRotation;
            }
        }
    }
    public void SetParameters(int _damage,float  _critChance, float _knockback, GameObject hitEffect, float _rotationDuration, float _initialRotation, float _finalRotation, Transform _statueTransform, float meteoriteDistanceFromCenter)
    {
        knockback = _knockback;
        critChance = _critChance;
        damageEffect = hitEffect;
        initialRotation = new Vector3(0, 0, _initialRotation);
        finalRotation = new Vector3(0, 0, _finalRotation);
        statueTransform = _statueTransform;
        meteoriteTransform.localPosition = new Vector3(meteoriteDistanceFromCenter, 0, 0);
        rotationDuration = _rotationDuration;
        skillDamageCollider.SetAttributes(_damage, knockback, critChance, damageEffect, true);
        transform.eulerAngles = initialRotation;
        isRotating = true;
    }
    public void StopMeteorite()
    {
        isRotating = false;
        animator.Play("Stop");
    }
    public void UpdateMeteoriteDamage(int damage)
    {
        // Keeps the knockback, crit chance and effect from SetParameters and changes only the
        // damage.
        skillDamageCollider.SetAttributes(damage, knockback, critChance, damageEffect, true);
    }
}
