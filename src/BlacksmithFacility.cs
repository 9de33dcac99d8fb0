/*
 * A timed facility object that DefineParameters configures. It can spawn burst attacks scaled by
 * its damage multiplier and can host a stat buff area. Once its duration passes it turns the buff
 * area off, plays Vanish and stops spawning attacks.
 */
using UnityEngine;

public class BlacksmithFacility : MonoBehaviour
{
    public ParticleSystem buffParticle;
    public GameObject attackPrefab;
    public ElementalAugmentType augmentType;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;
    public BuffAreaCollider buffArea;
    public StatBuff statBuff;

    protected float elapsedTime;
    protected float duration;
    protected int damage;
    protected float knockback;
    protected float critChance;
    protected bool isVanishing;
    protected float damageMultiplier;

    public virtual void DefineParameters(float _duration, bool isBuffActive, float buffStrength, float _damageMultiplier, float skillAreaMultiplier)
    {
        duration = _duration;
        damageMultiplier = _damageMultiplier;

        if (isBuffActive)
        {
            // Clones the buff asset, so setting its strength does not change the shared asset.
            statBuff = Instantiate(statBuff);
            statBuff.effectStrength = buffStrength;
            buffArea.SetStatusEffect(statBuff, true);
            buffArea.transform.parent.gameObject.SetActive(true);
            // The area multiplier scales the buff area's parent in place, so 1.5 on a scale of 2
            // gives 3.
            buffArea.transform.parent.localScale *= skillAreaMultiplier;
            buffParticle.gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        // Runs every frame after expiry and repeats these three steps each time.
        if (elapsedTime > duration)
        {
            buffArea.transform.parent.gameObject.SetActive(false);
            animator.Play("Vanish");
            isVanishing = true;
        }
    }

    public virtual void SpawnAttack(int damage, float knockback, float critChance)
    {
        // The damage, knockback and critChance parameters shadow the fields of the same names, so
        // those fields are not read here.
        if (isVanishing) return;

        animator.Play("Attack", 0, 0);
        // Damage is rounded up after scaling, so 25 with a 1.5 multiplier gives 38.
        Instantiate(attackPrefab, transform.position, Quaternion.identity).GetComponent<BurstAttack>()
            .DefineParameters(Mathf.CeilToInt(damage * damageMultiplier), knockback, critChance);
    }
}
