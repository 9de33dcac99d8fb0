/*
 * Moves a thrown claymore in a straight line to a target and resolves the landing.
 * DefineParameters records the start and destination and detaches the destination marker so it
 * stays put. Each physics step, the claymore is interpolated toward the target. On arrival, it
 * spawns an impact burst, then either a break effect (counted as a broken weapon) or a collectable
 * that returns this claymore, then an elemental effect matching the claymore's augment, and
 * finally destroys itself. Every damage source created on landing is given skillID 115.
 */
using UnityEngine;

public class ClaymoreWeaponThrow : MonoBehaviour
{
    public GameObject breakWeaponPrefab;
    public Transform breakEffectSpawnPoint;
    public GameObject impactPrefab;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;
    public GameObject destinationIndicator;
    
    public GameObject fireAugmentThrowEffect;
    public GameObject waterAugmentThrowEffect;
    public GameObject windAugmentThrowEffect;

    public GameObject weaponCollectablePrefab;

    public ForgedWeaponDamageCollider claymoreCollider;
    
    private Vector3 destination;
    private bool isGoingToDestination;
    private float thrownDuration;

    private Vector3 startPosition;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float elapsedThrownTime;
    private bool shouldBreak;
    private Claymore claymore;
    
    private void OnDestroy()
    {
        // The marker is detached from this object in DefineParameters, so it would not be
        // destroyed along with it. It is destroyed explicitly here.
        Destroy(destinationIndicator);
    }

    public void DefineParameters(Claymore _claymore, Vector3 _destination, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, bool _shouldBreak)
    {
        claymore = _claymore;
        destination = _destination;
        thrownDuration = _thrownDuration;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldBreak = _shouldBreak;
        // The start point is captured at setup, so the interpolation runs from where the object
        // was when thrown.
        startPosition = transform.position;
        isGoingToDestination = true;
        // Unparenting keeps the marker fixed at the destination while the claymore moves.
        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;
        // Only legendary claymores switch to the "Legendary" animation. Others keep the default.
        if (claymore.IsLegendaryWeapon())
        {
            animator.Play("Legendary");
        }
    }
    
    private void FixedUpdate()
    {
        ProcessMovement();
    }

    private void ProcessMovement()
    {
        if (isGoingToDestination)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed timestep. For example, with
            // thrownDuration 0.5 and a 0.02 step, the claymore arrives after about 25 steps.
            elapsedThrownTime += Time.deltaTime;
            transform.position = Vector3.Lerp (startPosition, destination, elapsedThrownTime / thrownDuration);
            // Lerp clamps at the destination once the elapsed time reaches thrownDuration, so this
            // distance check is met by then at the latest.
            if ( Vector3.Distance (transform.position, destination) < .01f)
            {
                isGoingToDestination = false;
                // The position is snapped to the exact destination so the impact and everything
                // spawned after it use the precise target point.
                transform.position = destination;
                destinationIndicator.gameObject.SetActive(false);
                GameObject newImpact = Instantiate(impactPrefab, transform.position, Quaternion.identity);
                BurstAttack burstAttack = newImpact.GetComponent<BurstAttack>();
                burstAttack.DefineParameters(skillDamage, skillKnockback, critChance);
                burstAttack.skillDamageCollider.skillID = 115;

                // A breaking throw counts toward the stage's broken-weapon total and spawns a
                // break effect. Otherwise it leaves a collectable that holds this claymore.
                if (shouldBreak)
                {
                    (StageStatsManager.instance as BlacksmithStageStatsManager).IncreaseAmountOfWeaponsBroken();
                    GameObject newBreak = Instantiate(breakWeaponPrefab, breakEffectSpawnPoint.transform.position, Quaternion.identity);
                    WeaponBreakEffect breakEffect = newBreak.GetComponent<WeaponBreakEffect>();
                    int soulLevel = (StageManager.instance.player as Blacksmith).GetWeaponSoulLevel();
                    // Soul level 1 uses 0.025 with the flag false, level 2 uses 0.025 with the
                    // flag true, and level 3 uses 0.05 with the flag true. Any other level skips
                    // the DefineParameters call.
                    if (soulLevel == 1)
                    {
                        // The break effect is based on the claymore's weaponDamage, not on the
                        // skill damage passed in.
                        breakEffect.DefineParameters(claymore.weaponDamage, 0, critChance, 0.025f, false);
                    }
                    else if (soulLevel == 2)
                    {
                        breakEffect.DefineParameters(claymore.weaponDamage, 0, critChance, 0.025f, true);
                    }
                    else if (soulLevel == 3)
                    {
                        breakEffect.DefineParameters(claymore.weaponDamage, 0, critChance, 0.05f, true);
                    }
                }
                else
                {
                    GameObject newCollectable = Instantiate(weaponCollectablePrefab, transform.position, Quaternion.identity);
                    WeaponCollectable collectableScript = newCollectable.GetComponent<WeaponCollectable>();
                    collectableScript.DefineWeapon(claymore);
                }

                // This elemental effect is spawned in addition to the impact burst. Fire and Wind
                // use full skill damage on a plain collider. Water deals damage over time at half
                // the skill damage with integer division, so 25 becomes 12.
                switch (claymore.GetCurrentElementalAugment())
                {
                    case ElementalAugmentType.Fire:
                        GameObject newFireAugmentEffect = Instantiate(fireAugmentThrowEffect, transform.position, Quaternion.identity);
                        SkillDamageCollider skillCollider = newFireAugmentEffect.GetComponent<SkillDamageCollider>();
                        skillCollider.SetAttributes(skillDamage, 0, critChance, true);
                        skillCollider.skillID = 115;
                        break;
                    case ElementalAugmentType.Wind:
                        GameObject newWindAugmentEffect = Instantiate(windAugmentThrowEffect, transform.position, Quaternion.identity);
                        SkillDamageCollider windCollider = newWindAugmentEffect.GetComponent<SkillDamageCollider>();
                        windCollider.SetAttributes(skillDamage, 0, critChance, true);
                        windCollider.skillID = 115;
                        break;
                    case ElementalAugmentType.Water:
                        GameObject newWaterAugmentEffect = Instantiate(waterAugmentThrowEffect, transform.position, Quaternion.identity);
                        DamageOverTimeAttack waterAttack = newWaterAugmentEffect.GetComponent<DamageOverTimeAttack>();
                        waterAttack.DefineParameters(skillDamage / 2, 0, critChance,4, 1f, 0.5f);
                        waterAttack.skillDamageCollider.skillID = 115;
                        break;
                }
                // Destroying the object here also triggers OnDestroy, which removes the detached
                // destination marker.
                Destroy(gameObject);
            }
        }
    }

    public ForgeableWeapon GetWeapon()
    {
        return claymore;
    }
}
