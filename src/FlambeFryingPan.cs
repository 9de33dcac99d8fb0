/*
 * Frying-pan skill object whose animations pull enemies in and then burn them. DefineParameters
 * sets the point effector's pull and the damage collider. StartSuction begins a timed suction,
 * after which Update plays Fire; ExplosionFinished either loops once more at max level or plays
 * Stop, and VanishedFinished destroys the object. Looped sound is stopped on disable and destroy.
 */
using UnityEngine;

public class FlambeFryingPan : MonoBehaviour
{
    public Animator animator;

    public BurnDebuff burnDebuff;

    public GameObject fireDamageEffect;

    public SkillDamageCollider damageCollider;

    public PointEffector2D pointEffector;

    public StatusEffect roastedEffect;

    public SuctionCollider suctionCollider;
    public SoundEffectsManager soundEffectsManager;

    private bool isSucking = false;
    private float elapsedSuckingTime = 0f;
    private float suctionTimeDuration = 0f;

    private int skillDamage = 0;

    private float skillKnockback = 0f;

    private float critChance = 0f;

    private bool maxLevelReached = false;

    private bool isSuctionHappeningAgain = false;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        if (isSucking)
        {
            elapsedSuckingTime += Time.deltaTime;

            if (elapsedSuckingTime > suctionTimeDuration)
            {
                isSucking = false;
                animator.Play("Fire");
            }
        }
    }

    public void DefineParameters(float _suctionTimeDuration, float suctionPower, int _skillDamage, float _skillKnockback, float _critChance, bool _maxLevelReached,
        bool shouldCauseBurn, float burnChance, int burnStrength)
    {
        suctionTimeDuration = _suctionTimeDuration;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        maxLevelReached = _maxLevelReached;
        pointEffector.forceMagnitude = suctionPower;
        damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, fireDamageEffect, true);
        damageCollider.SetStatusEffect(roastedEffect, 1f, false);
        if (shouldCauseBurn)
        {
            // A per-pan copy carries burnStrength as its damage, leaving the assigned debuff
            // unchanged.
            BurnDebuff burnDebuffInstance = Instantiate(burnDebuff);
            burnDebuffInstance.damage = burnStrength;
            damageCollider.SetStatusEffect(burnDebuffInstance, burnChance, false);
        }
    }

    public void StartSuction()
    {
        // Ignored while a suction is running, so the timer is not restarted.
        if (isSucking)
        {
            return;
        }
        soundEffectsManager.PlaySound("event:/SFX/Player/Chef/Flambe_Suction");
        isSucking = true;
        elapsedSuckingTime = 0f;
    }

    public void ExplosionFinished()
    {
        // At max level the first explosion replays Loop once; the second one ends with Stop.
        if (maxLevelReached && !isSuctionHappeningAgain)
        {
            isSuctionHappeningAgain = true;
            animator.Play("Loop");
            return;
        }
        animator.Play("Stop");
    }

    public void VanishedFinished()
    {
        Destroy(gameObject);
    }
}
