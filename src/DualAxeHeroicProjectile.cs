/*
 * A straight-flying axe projectile. DefineParameters passes damage and crit chance to its damage
 * collider, FixedUpdate moves it forward, and Update destroys it once its lifetime has passed.
 */
using UnityEngine;

public class DualAxeHeroicProjectile : MonoBehaviour
{
    public GameObject fireAugmentThrowEffect, waterAugmentThrowEffect, windAugmentThrowEffect;

    public float movingSpeed;
    public float timeToDisappear;

    private float critChance;
    public SkillDamageCollider skillDamageCollider;
    private float elapsedTime;

    public void DefineParameters(int damage, float _critChance, ElementalAugmentType augmentType)
    {
        critChance = _critChance;
        skillDamageCollider.SetAttributes(damage, 0, critChance, true);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // It moves along its local right axis, so the z rotation set by the spawner decides the
        // heading. Each physics step covers movingSpeed times the fixed step.
        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
    }
}
