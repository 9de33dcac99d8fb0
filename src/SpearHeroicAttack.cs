/*
 * Runs the first phase of the spear heroic skill. While it lasts, its damage collider switches on
 * and off at a fixed interval, so damage comes in pulses. When the duration runs out, it stops its
 * loop sound, spawns a SpearHeroicBig with double damage at its own position, and destroys itself.
 * DefineParameters sets the size, the damage and the legendary look and sound.
 */
using UnityEngine;

public class SpearHeroicAttack : MonoBehaviour
{
    public ParticleSystem spearParticle;
    public ParticleSystem darkSpearParticle;
    public Transform circleIndicator;
    public SkillDamageCollider skillDamageCollider;
    public Collider2D damageCollider;
    public SoundEffectsManager soundEffectsManager;
    public GameObject bigSpearPrefab;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float skillDuration;
    private float damageIntervals;
    private float bigSpearDuration;
    private bool shouldBigSpearStay;

    private float elapsedTime;
    private float currentDamageElapsedTime;
    private ElementalAugmentType augmentType;
    private float areaMultiplier;
    private bool shouldHeal;
    private bool isLegendary;

    private void OnDisable()
    {
        // The loop sound is stopped both here and in OnDestroy, so it ends whether the object is
        // disabled or destroyed.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        elapsedTime = elapsedTime + Time.deltaTime;
        currentDamageElapsedTime = currentDamageElapsedTime + Time.deltaTime;
        // The skill ends once elapsedTime reaches skillDuration. If DefineParameters has not run
        // yet, skillDuration is still 0 and the first Update would end the skill at once.
        if (elapsedTime < skillDuration)
        {
            if (currentDamageElapsedTime > damageIntervals)
            {
                currentDamageElapsedTime = 0;
                // Switching the collider at each interval makes the damage pulse. With an interval
                // of 0.2, the collider changes state about every 0.2 seconds.
                damageCollider.enabled = !damageCollider.enabled;
            }
        }
        else
        {
            soundEffectsManager.StopLoopSound();

            SpearHeroicBig bigSpear = Instantiate(bigSpearPrefab, transform.position, Quaternion.identity).GetComponent<SpearHeroicBig>();
            // The big spear deals twice the pulse damage and takes over the heal, stay, augment
            // and legendary settings.
            bigSpear.DefineParameters(skillDamage * 2, skillKnockback, critChance, bigSpearDuration, shouldBigSpearStay, shouldHeal, augmentType, isLegendary);
            // The big spear is scaled by the same area multiplier as this effect.
            bigSpear.transform.localScale *= areaMultiplier;
            Destroy(gameObject);
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, float _areaMultiplier, float _damageIntervals, bool _shouldBigSpearStay, float _bigSpearDuration, bool _shouldHeal, ElementalAugmentType augment, bool _isLegendary)
    {
        isLegendary = _isLegendary;
        areaMultiplier = _areaMultiplier;
        // The object itself and the circle indicator are both multiplied by the area multiplier.
        transform.localScale *= areaMultiplier;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        augmentType = augment;
        damageIntervals = _damageIntervals;
        skillDuration = duration;

        // The collider gets its damage once, here; the pulses in Update only switch it on and off.
        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, true);

        bigSpearDuration = _bigSpearDuration;
        circleIndicator.localScale *= areaMultiplier;
        shouldBigSpearStay = _shouldBigSpearStay;

        shouldHeal = _shouldHeal;
        if (isLegendary)
        {
            // A legendary skill switches to the dark spear particles, and the holy spear particles
            // are hidden.
            spearParticle.gameObject.SetActive(false);
            darkSpearParticle.gameObject.SetActive(true);
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Spears");
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Spears");
        }
    }
}
