/*
 * Projectile that moves in a straight line and destroys itself after timeToDisappear seconds. It
 * hits with no knockback and always applies the chopped effect.
 */
using UnityEngine;

public class CuttingWave : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;

    public StatusEffect choppedStatusEffect;

    public float movingSpeed;
    public float timeToDisappear;

    private Vector3 direction;

    private float elapsedTime;

    private void FixedUpdate()
    {
        elapsedTime += Time.deltaTime;
        // The direction is normalized, so speed is movingSpeed units per second whatever vector
        // the spawner passes.
        transform.position += direction.normalized * movingSpeed * Time.fixedDeltaTime;

        if (elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    public void SetParameters(int _damage, float _critChance, GameObject hitEffect, Vector3 _direction)
    {
        direction = _direction;
        skillDamageCollider.SetAttributes(_damage, 0f, _critChance, hitEffect, true);
        skillDamageCollider.SetStatusEffect(choppedStatusEffect, 1f, false);
    }
}
