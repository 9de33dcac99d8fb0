/*
 * Short-lived object that throws a burst of vials for one attack: DefineParameters stores the
 * weapon's snapshot and throws the first vial at once, then Update follows the character and
 * throws one more each timeBetweenVials until vialAmount have left, after which the object
 * destroys itself. Each throw aims at the mouse or crosshair, configures a VialProjectile with the
 * stored values and notifies the food system. A per-burst counter also drops an extra vial on the
 * character's own position every attackUntilSelfVial throws when that option is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class VialSpawner : MonoBehaviour
{
    public float throwRange = 3.0f;
    public GameObject vialPrefab;

    //Parameters
    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private float timeBetweenVials;
    private float explosionSizeMultiplier = 1.0f;
    private int vialAmount = 1;
    private float skillSizeIncreaseBonus = 0.0f;
    private float skillDamageIncreaseBonus = 0.0f;

    //Status
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    private int currentVialsThrown = 0;

    private Transform characterTransform;

    private float elapsedTime = 0f;

    // Skill bonus
    private float maxSizeIncrease;
    private float maxDamageIncrease;
    private float centerDamageBonus = 0f;

    // Discard Solution
    private int attackUntilSelfVial;
    private bool shouldSpawnSelfVial = false;
    private int selfVialCounter = 0;
    /// <summary>
    /// Update reads characterTransform, so this must run before the spawner's first Update.
    /// </summary>
    public void DefineParameters(int damage, float knockback, float _critChance, float _timeBetweenVials, float _explosionSizeMultiplier,
        int _vialAmount, float sizeBonus, float damageBonus, Transform _characterTransform, float maxSizeBonus, float maxDamageBonus,
        float _centerDamageBonus, bool _shouldSpawnSelfVial, int _selfVialCounter, int _attackUntilSelfVial,
        List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect,
        List<float> afterDamageStatusEffectChances)
    {
        skillDamage = damage;
        skillKnockback = knockback;
        critChance = _critChance;
        timeBetweenVials = _timeBetweenVials;

        explosionSizeMultiplier = _explosionSizeMultiplier;

        vialAmount = _vialAmount;
        skillSizeIncreaseBonus = sizeBonus;
        skillDamageIncreaseBonus = damageBonus;
        characterTransform = _characterTransform;

        maxSizeIncrease = maxSizeBonus;
        maxDamageIncrease = maxDamageBonus;

        centerDamageBonus = _centerDamageBonus;

        shouldSpawnSelfVial = _shouldSpawnSelfVial;
        attackUntilSelfVial = _attackUntilSelfVial;
        selfVialCounter = _selfVialCounter;

        // The status lists are stored by reference, not copied, so every projectile of the burst
        // shares the caller's lists.
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        ThrowVial();
        currentVialsThrown++;

        // A single-vial burst ends here; larger bursts are finished by Update.
        if (vialAmount == 1) Destroy(this.gameObject);
    }

    /// <summary>
    /// With vialAmount 3 and timeBetweenVials 0.5, vials leave at about 0, 0.5 and 1.0 seconds;
    /// time past the threshold is dropped when elapsedTime resets to zero.
    /// </summary>
    private void Update()
    {
        // Keeps the spawner on the character so each aim direction is measured from the
        // character's current position.
        transform.position = characterTransform.position;

        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenVials)
        {
            elapsedTime = 0f;
            ThrowVial();
            currentVialsThrown++;

            if (currentVialsThrown >= vialAmount)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;
    }

    private void ThrowVial()
    {
        Vector3 mousePosition;

        // Gamepad play aims at the crosshair; otherwise the mouse is converted from screen to
        // world coordinates.
        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            mousePosition = StageManager.instance.GetCrosshairPosition();
        }
        else
            mousePosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        
        Vector3 direction = (mousePosition - transform.position).normalized;
        var angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
        // The destination lies throwRange units from the character along the aim direction; aiming
        // straight right with range 3 puts it 3 units to the character's right.
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * throwRange,
            characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * throwRange);

        VialProjectile vial = Instantiate(vialPrefab, characterTransform.position, Quaternion.identity).GetComponent<VialProjectile>();

        // When the player is not on a gamepad, the throw lands exactly on the player's crosshair
        // instead of at the fixed range.
        if (!StageManager.instance.player.IsBeingControlledByGamepad())
        {
            Vector3 crosshairPosition = StageManager.instance.player.GetCrosshairPosition();
            destination = new Vector3(crosshairPosition.x, crosshairPosition.y, 0);
        }

        vial.DefineProjectileParameters(skillDamage, skillKnockback, critChance);
        vial.DefineVialParameters(skillSizeIncreaseBonus, skillDamageIncreaseBonus, explosionSizeMultiplier, 
            maxSizeIncrease, maxDamageIncrease, centerDamageBonus);
        vial.DefineProjectileDestination(destination);
        vial.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

        FoodSystemManager.instance.ReactToWeaponAttack();

        // Every normal throw counts toward the self vial; at the threshold a second projectile
        // with the same settings is aimed at the character's own position and the count restarts,
        // so with a threshold of 5 the 5th, 10th and 15th throws each add one.
        if (shouldSpawnSelfVial)
        {
            selfVialCounter++;
            if (selfVialCounter >= attackUntilSelfVial)
            {
                VialProjectile vialProjectile = Instantiate(vialPrefab, characterTransform.position, Quaternion.identity).GetComponent<VialProjectile>();

                vialProjectile.DefineProjectileParameters(skillDamage, skillKnockback, critChance);
                vialProjectile.DefineVialParameters(skillSizeIncreaseBonus, skillDamageIncreaseBonus, explosionSizeMultiplier,
                    maxSizeIncrease, maxDamageIncrease, centerDamageBonus);
                vialProjectile.DefineProjectileDestination(characterTransform.position);
                vialProjectile.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

                selfVialCounter = 0;
            }
        }
    }
}
