/*
 * Short-lived spawner that fires pin projectiles and then destroys itself. DefineParameters stores
 * the stats that each projectile copies, then fires a fan of three pins along the aim direction,
 * or five with additional pins. After that it either destroys the object at once or starts a
 * coroutine that fires a ring of 24 pins while following the character. Projectiles take the
 * stored stats at creation, so the fields are assigned before the first SpawnProjectile call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointyPinsAttack : MonoBehaviour
{
    //Public Variables
    public GameObject projectilePrefab;
    public GameObject damageEffect;
    public BleedingDebuff bleedingDebuff;
    public Transform firingPoint;
    public Transform firingPointHolder;
    public SoundEffectsManager soundEffectsManager;

    //Private Variables
    private float shootingDelay = 0.02f;
    /// <summary>
    /// Degrees between ring pins; 24 steps of 15 cover the full 360.
    /// </summary>
    private float angleOffset = 15;
    private Transform characterTransform;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float bleedingChance;
    private bool shouldCauseBleeding;
    private bool isPinsAllAroundActive;

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, Transform _characterTransform, bool _shouldCauseBleeding, float _bleedingChance, bool _additionalPinsActivated, bool _isPinsAllAroundActive)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        characterTransform = _characterTransform;
        shouldCauseBleeding = _shouldCauseBleeding;
        bleedingChance = _bleedingChance;
        isPinsAllAroundActive = _isPinsAllAroundActive;

        // The aim angle is converted from the direction vector to degrees; direction (0, 1) gives
        // 90. The holder is rotated before any pin is spawned from firingPoint.
        firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        SpawnProjectile(firingPoint.position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        // Side pins sit at plus and minus 15 degrees from the aim.
        SpawnProjectile(firingPoint.position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 15);
        SpawnProjectile(firingPoint.position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 15);

        if (_additionalPinsActivated)
        {
            // The outer pair sits at plus and minus 30 degrees, making a five-pin fan.
            SpawnProjectile(firingPoint.position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 30);
            SpawnProjectile(firingPoint.position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 30);
        }

        if (isPinsAllAroundActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/PinRow_Throw");

            StartCoroutine(SpawnPinsAround());
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/Pin_Throw");
            // Without the ring nothing more is fired, so the spawner is removed right after the
            // fan.
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Keeps the spawner on the character for as long as the ring is firing.
        if (isPinsAllAroundActive)
        {
            transform.position = characterTransform.position;
        }
    }

    private void SpawnProjectile(Vector3 position, float angle)
    {
        // Each pin's rotation comes from angle, and the pin moves along its right vector, so the
        // angle is its flight direction.
        GameObject spawnedProjectile = Instantiate(projectilePrefab, position, Quaternion.identity);
        PointyPinsProjectile projectileScript = spawnedProjectile.GetComponent<PointyPinsProjectile>();
        projectileScript.transform.eulerAngles = new Vector3(0, 0, angle);
        projectileScript.DefineParameters(skillDamage, skillKnockback, critChance, bleedingDebuff, damageEffect, shouldCauseBleeding, bleedingChance);
    }

    private IEnumerator SpawnPinsAround()
    {
        for(int k = 0; k < 24; k++)
        {
            // Atan2(1, 0) is 90 degrees, so the ring starts straight up and steps 15 degrees per
            // pin: 90, 105, up to 435.
            SpawnProjectile(firingPointHolder.position, Mathf.Atan2(1, 0) * 180 / Mathf.PI + angleOffset * k);
            yield return new WaitForSeconds(shootingDelay);
        }
        Destroy(gameObject);
    }

}
