/*
 * Moves a harpoon straight along its facing until its lifetime ends, with behaviour set by the
 * rolled outcome. DefineParameters sets damage, optional bleeding and the animator branch. Update
 * counts lifetime and, for the perfect outcome, spawns lightning bolts on a timer and a stronger
 * one on expiry, while FixedUpdate moves it. A boot harpoon that touches an enemy breaks, which
 * stops both movement and the lifetime count.
 */
using UnityEngine;
public class HarpoonProjectile : MonoBehaviour
{
    public Animator animator;
    public GameObject lightningBoltPrefab;
    public BleedingDebuff bleedingDebuff;
    public float movingSpeed;
    public float timeToDisappear;

    private int damage;
    private float critChance;
    private float knockbackStrength;
    public SkillDamageCollider skillDamageCollider;
    private GameObject weaponHitEffect;
    private float elapsedTime;
    private float timeBetweenLightningBolts = 0.2f;
    private float lightningBoltRange = 0.5f;
    private int outcomeIndex;
    private bool isBreaking;
    private float lightningBoltsElapsedTime;
    private int skillID;

    public void DefineParameters(int _damage, float _knockbackStrength, float _critChance, GameObject _weaponHitEffect, int _outcomeIndex, bool _shouldCauseBleeding, int _skillID)
    {
        damage = _damage;
        knockbackStrength = _knockbackStrength;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        outcomeIndex = _outcomeIndex;
        skillID = _skillID;

        // Outcomes from GOOD_BAIT upward deal double damage; lower ones use base damage.
        if (outcomeIndex < (int) HarpoonOutcome.GOOD_BAIT)
        {
            skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, weaponHitEffect, true);
        }
        else
        {
            skillDamageCollider.SetAttributes(damage * 2, knockbackStrength, critChance, weaponHitEffect, true);
        }

        if(_shouldCauseBleeding)
        {
            // The debuff is copied so this harpoon's collider gets its own instance.
            bleedingDebuff = Instantiate(bleedingDebuff);
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 1f, true);
        }    

        animator.SetFloat("outcomeIndex", (float)outcomeIndex);
    }

    private void Update()
    {
        if(!isBreaking)
        {
            elapsedTime += Time.deltaTime;

            if(outcomeIndex == (int) HarpoonOutcome.PERFECT_BAIT)
            {
                lightningBoltsElapsedTime += Time.deltaTime;

                // Fires a bolt roughly every 0.2 s; resetting to 0 drops the leftover time.
                if(lightningBoltsElapsedTime > timeBetweenLightningBolts)
                {
                    lightningBoltsElapsedTime = 0f;
                    SpawnLightningBolt();
                }
            }

            if (elapsedTime > timeToDisappear)
            {
                if (outcomeIndex == (int)HarpoonOutcome.PERFECT_BAIT)
                    SpawnSuperLightningBolt();

                Destroy(gameObject);
            }
        }
    }

    private void FixedUpdate()
    {
        if(!isBreaking)
            transform.position = transform.position + movingSpeed * Time.fixedDeltaTime * transform.right;   
    }

    private void SpawnLightningBolt()
    {
        // Bolts land at a random offset within 0.5 units, deal double damage and are tagged with
        // the harpoon's skill ID.
        WeaverLightningBolt lightningBolt = Instantiate(lightningBoltPrefab, transform.position + Random.insideUnitSphere * lightningBoltRange, Quaternion.identity).GetComponent<WeaverLightningBolt>();
        lightningBolt.DefineParameters(damage * 2, critChance, false, false, 0);
        lightningBolt.skillDamageCollider.skillID = skillID;
    }

    private void SpawnSuperLightningBolt()
    {
        WeaverLightningBolt lightningBolt = Instantiate(lightningBoltPrefab, transform.position, Quaternion.identity).GetComponent<WeaverLightningBolt>();
        lightningBolt.DefineParameters(damage * 3, critChance, true, false, 0);
        lightningBolt.skillDamageCollider.skillID = skillID;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Enemy"))
        {
            if(outcomeIndex == (int)HarpoonOutcome.BOOT)
            {
                // Breaking halts movement and the lifetime timer, so Update no longer destroys the
                // harpoon or spawns bolts.
                isBreaking = true;
                animator.Play("Break");
            }
        }
    }
}
