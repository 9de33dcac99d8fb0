/*
 * Pin projectile that flies straight along its own right vector at movingSpeed and destroys itself
 * after timeToDisappear seconds. DefineParameters forwards damage, knockback, crit chance and the
 * hit effect to the SkillDamageCollider. It adds the bleeding status when requested and picks a
 * random sprite from pinSprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointyPinsProjectile : MonoBehaviour
{
    //Public Variables
    public float movingSpeed;
    public float timeToDisappear;
    public List<Sprite> pinSprites;

    //Private Variables
    private int damage;
    private float critChance;
    private float knockbackStrength;

    //Components
    public SkillDamageCollider skillDamageCollider;
    public SpriteRenderer spriteRenderer;
    private GameObject weaponHitEffect;
    private float elapsedTime;

    public void DefineParameters(int _damage, float _knockbackStrength, float _critChance, BleedingDebuff bleedingDebuff, GameObject _weaponHitEffect, bool shouldCauseBleeding, float bleedingChance)
    {
        damage = _damage;
        knockbackStrength = _knockbackStrength;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;

        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, weaponHitEffect, true);
        
        if (shouldCauseBleeding)
        {
            skillDamageCollider.SetStatusEffect(bleedingDebuff, bleedingChance, true);
            skillDamageCollider.SetStatusEffect(bleedingDebuff, bleedingChance, true);
        }

        // Integer Random.Range excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked; the list needs at least one sprite.
        int randomPin = Random.Range(0, pinSprites.Count);
        spriteRenderer.sprite = pinSprites[randomPin];
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        if(elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Movement runs in FixedUpdate with fixedDeltaTime, while the lifetime is counted with
        // frame time in Update.
        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
    }
}
