/*
 * Drives a thrown cake that flies to a target point and then fires cake slices. DefineParameters
 * has to run first: it stores the stats, records the spawn point and sets up the cake's own damage
 * collider, and only then does the physics-step movement start. Once the cake settles on its
 * target, the per-frame shot routine spawns a CakeFiestaProjectile at fixed intervals. Each slice
 * gets the same stats plus the index of the layer being shed. After three layers are lost the cake
 * destroys itself, though a regeneration roll can let a shot leave the layer count unchanged.
 */
using UnityEngine;

public class Cake : MonoBehaviour
{
    public FrostedDebuff frostedDebuff;
    public FreezeDebuff freezeDebuff;
    public CandiedDebuff candiedDebuff;
    public SlowDebuff slowDebuff;
    public GameObject cakeProjectilePrefab;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;

    Vector3 startPosition;
    Vector3 destination;

    bool isGoingToDestination;


    int skillDamage;
    float skillKnockback;
    float critChance;

    float timeBetweenShots;
    float thrownDuration;

    float elapsedThrownTime;
    float elapsedTimeBetweenShots;

    /// <summary>
    /// A probability from 0 to 1, compared against Random.Range(0f, 1f) on each shot, but only when
    /// isCakeRegeneratioActivated is set.
    /// </summary>
    float cakeRegenerationChance;
    bool isCakeRegeneratioActivated;

    bool isShooting;

    /// <summary>
    /// Counts lost layers. It is also the slice index passed to each projectile and the suffix of
    /// the LoseLayer animation state, and reaching 3 ends the cake.
    /// </summary>
    int amountOfCakePiecesShot;

    bool shouldCauseSlow;
    bool shouldCauseFreeze;

    float freezeChance;
    float slowStrength;

    public void DefineParameters(Vector3 _destination, float _timeBetweenShots, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, bool _isCakeRegeneratioActivated, float _cakeRegenerationChance,
        bool _shouldCauseSlow, bool _shouldCauseFreeze, float _freezeChance, float _slowStrength) {

        destination = _destination;
        timeBetweenShots = _timeBetweenShots;
        thrownDuration = _thrownDuration;
        isCakeRegeneratioActivated = _isCakeRegeneratioActivated;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        cakeRegenerationChance = _cakeRegenerationChance;
        shouldCauseFreeze = _shouldCauseFreeze;
        shouldCauseSlow = _shouldCauseSlow;
        slowStrength = _slowStrength;
        freezeChance = _freezeChance;

        // Captured at this call, so the lerp runs from wherever the cake was spawned.
        startPosition = this.transform.position;
        isGoingToDestination = true;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.SetStatusEffect(frostedDebuff, 1, false);
        skillDamageCollider.SetStatusEffect(candiedDebuff, 1, false);

        if (shouldCauseFreeze) {
            skillDamageCollider.SetStatusEffect(freezeDebuff, freezeChance, false);
        }

        if (shouldCauseSlow) {
            // A clone is configured so that setting slowMultiplier changes only this copy and
            // leaves the referenced slowDebuff as it was.
            SlowDebuff currentSlowDebuff = Instantiate(slowDebuff);
            currentSlowDebuff.slowMultiplier = slowStrength; // 0.15f = 15%
            skillDamageCollider.SetStatusEffect(currentSlowDebuff, 1, false);
        }
    }

    private void Update()
    {
        ProcessCakeShots();
    }

    private void FixedUpdate()
    {
        ProcessMovement();
    }

    void ProcessMovement() {
        if (isGoingToDestination) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. Lerp clamps its
            // fraction to 1, so once elapsedThrownTime reaches thrownDuration the cake sits
            // exactly on destination and the distance check passes.
            elapsedThrownTime += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);

            if(Vector3.Distance(transform.position, destination) < 0.01) {
                isGoingToDestination = false;
                transform.position = destination;

                // Shooting starts only after arrival, and the interval timer counts from zero from
                // here.
                isShooting = true;
            }
        }
    }

    void ProcessCakeShots() {
        if (isShooting) {
            elapsedTimeBetweenShots += Time.deltaTime;

            if (elapsedTimeBetweenShots > timeBetweenShots) {
                // Resetting to zero drops any overshoot past timeBetweenShots rather than carrying
                // it into the next interval.
                elapsedTimeBetweenShots = 0;

                bool shouldProc = false;
                // checks cake regeneration proc, if it is activated
                if(isCakeRegeneratioActivated && UnityEngine.Random.Range(0f, 1f) < cakeRegenerationChance) {
                    shouldProc = true;
                }

                CakeFiestaProjectile currentCakeShot = Instantiate(cakeProjectilePrefab, transform.position, Quaternion.identity).GetComponent<CakeFiestaProjectile>();
                // Each component is drawn from -1 to 1; the projectile normalizes the vector, so
                // only its angle affects travel.
                Vector2 direction = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                currentCakeShot.DefineParameters(direction, skillDamage, skillKnockback, critChance, amountOfCakePiecesShot, frostedDebuff, freezeDebuff, slowDebuff, candiedDebuff, damageEffect, shouldCauseFreeze, freezeChance, shouldCauseSlow, slowStrength);

                // A regeneration proc still fires the slice but keeps the layer. For example, with
                // cakeRegenerationChance 0.25, about a quarter of shots do not count toward the
                // three.
                if (!shouldProc) {
                    animator.Play("LoseLayer" + amountOfCakePiecesShot);
                    amountOfCakePiecesShot++;
                }

                if (amountOfCakePiecesShot >= 3) {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
