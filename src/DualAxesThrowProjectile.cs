/*
 * A single thrown axe that spins in place. DefineParameters sets the damage on its collider, marks
 * it as the first or second axe, and starts the spin and a loop sound. FixedUpdate moves the z
 * rotation from the start angle toward the end angle and ends the throw halfway through the
 * duration. The first axe then shows a break effect or drops a collectable holding the weapon, and
 * may add an augment effect. The second axe counts a broken weapon and spawns a break effect set
 * by the weapon soul level. Both then destroy the parent, which also removes every child under it.
 */
using UnityEngine;

public class DualAxesThrowProjectile : MonoBehaviour
{
    public GameObject weaponBreakEffect;
    public Transform weaponBreakSpawnPosition;
    public Transform axeSpriteTransform;
    public DualAxesDamageCollider skillDamageCollider;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    public GameObject fireAugmentThrowEffect, waterAugmentThrowEffect, windAugmentThrowEffect;

    public GameObject weaponCollectablePrefab;

    /// <summary>
    /// The angles are stored as full vectors so Vector3.Lerp moves the z angle past 360 without
    /// wrapping, for example from 30 to 390.
    /// </summary>
    private Vector3 initialRotation, finalRotation;
    private float rotationDuration, rotationElapsedTime, critChance;
    private bool isRotating, shouldBreak, isSecondAxe;

    private DualAxe dualAxes;
    private int skillDamage;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DefineParameters(int damage, DualAxe _dualAxes, float _critChance, bool _shouldBreak, bool _isSecondAxe, float _rotationDuration, float _initialRotation, float _finalRotation)
    {
        critChance = _critChance;
        shouldBreak = _shouldBreak;
        dualAxes = _dualAxes;
        isSecondAxe = _isSecondAxe;
        skillDamage = damage;

        initialRotation = new Vector3(0, 0, _initialRotation);
        finalRotation = new Vector3(0, 0, _finalRotation);
        rotationDuration = _rotationDuration;
        skillDamageCollider.SetAttributes(damage, 0, critChance);

        if(isSecondAxe == false)
        {
            // The first axe is flagged as the throwing weapon, which lets the collider's forge
            // mold branch take its weapon. The second axe's flag keeps it out of forging.
            skillDamageCollider.isThrowingWeapon = true;
        }
        else
        {
            skillDamageCollider.isSecondThrowingAxe = true;
        }

        isRotating = true;

        if(dualAxes.IsLegendaryWeapon())
        {
            animator.Play("LegendaryStart");
        }

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Hanvilton/Axe_Throw");
    }

    private void FixedUpdate()
    {
        if(isRotating == true)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances one
            // physics step per call.
            rotationElapsedTime += Time.deltaTime;
            transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, rotationElapsedTime / rotationDuration);

            // The throw ends at half the duration, so only half the rotation plays. For example, a
            // 1 s spin from 30 to 390 stops near 210 degrees.
            if(rotationElapsedTime > rotationDuration / 2)
            {
                soundEffectsManager.StopLoopSound();
                isRotating = false;

                if (isSecondAxe == false)
                {
                    // shouldBreak decides between a plain break effect and a collectable that
                    // carries the weapon.
                    if (shouldBreak == true)
                    {
                        Instantiate(weaponBreakEffect, weaponBreakSpawnPosition.position, Quaternion.identity);
                    }
                    else
                    {
                        WeaponCollectable collectable = Instantiate(weaponCollectablePrefab, axeSpriteTransform.position, Quaternion.identity).GetComponent<WeaponCollectable>();
                        collectable.DefineWeapon(dualAxes);
                    }
                }
                else
                {
                    (StageStatsManager.instance as BlacksmithStageStatsManager).IncreaseAmountOfWeaponsBroken();

                    // Soul levels 1 and 2 share the 0.025 value and differ only in the last flag.
                    // Level 3 doubles it to 0.050. Any other level spawns the effect without
                    // calling DefineParameters.
                    WeaponBreakEffect breakEffect = Instantiate(weaponBreakEffect, weaponBreakSpawnPosition.transform.position, Quaternion.identity).GetComponent<WeaponBreakEffect>();

                    int weaponSoulBonusLevel = (StageManager.instance.player as Blacksmith).GetWeaponSoulLevel();
                    if (weaponSoulBonusLevel == 1)
                    {
                        breakEffect.DefineParameters(dualAxes.weaponDamage, 0, critChance, 0.025f, false);
                    }
                    else if (weaponSoulBonusLevel == 2)
                    {
                        breakEffect.DefineParameters(dualAxes.weaponDamage, 0, critChance, 0.025f, true);
                    }
                    else if (weaponSoulBonusLevel == 3)
                    {
                        breakEffect.DefineParameters(dualAxes.weaponDamage, 0, critChance, 0.050f, true);
                    }
                }

                // Augment effects come from the first axe only, so one throw spawns at most one of
                // them. Fire and water appear at the sprite, and wind at this object's position.
                if (isSecondAxe == false)
                {
                    switch (dualAxes.GetCurrentElementalAugment())
                    {
                        case ElementalAugmentType.Fire:
                            SkillDamageCollider _collider = Instantiate(fireAugmentThrowEffect, axeSpriteTransform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
                            _collider.SetAttributes(skillDamage, 0, critChance, true);
                            _collider.skillID = 115;
                            break;
                        case ElementalAugmentType.Wind:
                            SkillDamageCollider _collider2 = Instantiate(windAugmentThrowEffect, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
                            _collider2.SetAttributes(skillDamage, 0, critChance, true);
                            _collider2.skillID = 115;
                            break;
                        case ElementalAugmentType.Water:
                            DamageOverTimeAttack damageOverTime = Instantiate(waterAugmentThrowEffect, axeSpriteTransform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
                            // The water effect uses half the skill damage with integer division,
                            // so 25 becomes 12.
                            damageOverTime.DefineParameters(skillDamage / 2, 0, critChance, 4, 1.0f, 0.5f);
                            damageOverTime.skillDamageCollider.skillID = 115;
                            break;
                        default:
                            break;
                    }
                }

                // Destroying the parent spawner removes both axes along with any other children,
                // which ends the throw.
                Destroy(transform.parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Returned as ForgeableWeapon for the damage collider's forge mold branch.
    /// </summary>
    public ForgeableWeapon GetWeapon()
    {
        return dualAxes;
    }
}
