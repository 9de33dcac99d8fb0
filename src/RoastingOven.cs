/*
 * Thrown oven that lands on a target, spews fire for a while and then explodes. DefineParameters
 * sets the landing point and gives the collider full blunt damage with the roasted debuff and an
 * optional burn. The physics step then moves the oven there by lerp. StartSpewingFire switches the
 * collider to weak fire damage, and Update ends the spew after spewFireDuration. SpawnExplosion
 * replaces the oven with an explosion collider. Neither public method is called from within this
 * class.
 */
using UnityEngine;

public class RoastingOven : MonoBehaviour
{
    public GameObject fireParticles;
    public GameObject explosionPrefab;
    public RoastedDebuff roastedDebuff;
    public BurnDebuff burnDebuff;
    public Transform explosionSpawnPoint;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    public GameObject bluntDamageEffect;
    public GameObject fireDamageEffect;

    public SkillDamageCollider damageCollider;

    Vector3 destination;
    bool isGoingToDestination;
    bool isSpewingFire;

    float elapsedThrownTime;
    float elapsedFireSpewTime;
    float spewFireDuration;
    float thrownDuration;

    Vector3 startPosition;

    int skillDamage;
    float skillKnockback;
    float critChance;
    int skillID;

    public void DefineParameters(Vector3 _destination, float _spewFireDuration, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, bool shouldCauseBurn, float burnChance, int burnStrength, int _skillID) {

        destination = _destination;
        spewFireDuration = _spewFireDuration;
        thrownDuration = _thrownDuration;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillID = _skillID;

        startPosition = transform.position;

        damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, bluntDamageEffect, true);
        damageCollider.SetStatusEffect(roastedDebuff, 1, false);

        if (shouldCauseBurn) {
            // Cloned so burnStrength is set on this copy only; burnChance is the roll for applying
            // it.
            BurnDebuff burnDeb = Instantiate(burnDebuff);
            burnDeb.damage = burnStrength;
            damageCollider.SetStatusEffect(burnDeb, burnChance, false);
        }

        isGoingToDestination = true;

    }

    private void OnDisable() {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }

    private void Update() {
        ProcessFireSpew();
    }

    private void FixedUpdate()
    {
        ProcessMovement();
    }

    void ProcessFireSpew() {
        if (isSpewingFire) {
            elapsedFireSpewTime += Time.deltaTime;
            if (elapsedFireSpewTime > spewFireDuration) {
                isSpewingFire = false;
                animator.Play("Attack Stop");
            }
        }
    }

    void ProcessMovement() {
        if (isGoingToDestination) {
            elapsedThrownTime += Time.deltaTime;
            // Time.deltaTime here is the fixed timestep. Lerp clamps at 1, so the oven reaches
            // destination exactly once elapsedThrownTime passes thrownDuration.
            transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);

            if (Vector3.Distance(transform.position, destination) < 0.01) {
                isGoingToDestination = false;
                transform.position = destination;
            }
        }
    }

    public void StartSpewingFire() {
        // The guard stops a second call during the spew from restarting the looping sound.
        if (!isSpewingFire) {
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Burning_oven");
            isSpewingFire = true;
            fireParticles.SetActive(true);
            // Fire deals 30% damage rounded up with no knockback, e.g. 10 becomes 3 and 7 becomes
            // CeilToInt(2.1) = 3.
            damageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 0.3f), 0, critChance, fireDamageEffect, true);
        }
    }

    public void SpawnExplosion() {
        soundEffectsManager.StopLoopSound();
        SkillDamageCollider skillDamageColl = Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        // The explosion uses full damage and double knockback and carries skillID, which the
        // oven's own collider never receives.
        skillDamageColl.SetAttributes(skillDamage, skillKnockback * 2, critChance, fireDamageEffect, true);
        skillDamageColl.skillID = skillID;
        // Destroying the oven also runs OnDestroy, which stops the loop sound again.
        Destroy(this.gameObject);
    }
}
