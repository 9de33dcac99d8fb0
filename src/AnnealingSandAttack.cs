/*
 * Short-lived sand attack spawned by AnnealingSand. DefineParameters picks one of three damage
 * colliders by size, arms it with damage, knockback, crit chance and optionally blind, plays the
 * matching animation and enables the collider. Update then disables that collider after 0.1
 * seconds and destroys the object after 1 second. The looping sound is stopped when the object is
 * disabled or destroyed.
 */
using UnityEngine;

public class AnnealingSandAttack : MonoBehaviour
{
    public SkillDamageCollider skillDamageColliderLevel1;
    public SkillDamageCollider skillDamageColliderLevel2;
    public SkillDamageCollider skillDamageColliderLevel3;
    public Collider2D damageCollider;
    public GameObject damageEffect;

    public StatusEffect blindStatusEffect;

    public SoundEffectsManager soundEffectsManager;

    public Animator animator;

    /// <summary>
    /// Seconds since the first Update, compared against attackDuration and fullDuration.
    /// </summary>
    private float elapsedTime;

    private float attackDuration = 0.1f;
    private float fullDuration = 1f;

    int skillDamage;
    float skillKnockback;
    float critChance;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Start()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Sand_Throw");
        blindStatusEffect = Instantiate(blindStatusEffect);
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > attackDuration)
        {
            // Hits can land only in the first 0.1 seconds, while the object stays until
            // fullDuration.
            damageCollider.enabled = false;
        }
        if (elapsedTime > fullDuration)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// AnnealingSand calls this right after Instantiate, so it runs before Start.
    /// </summary>
    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool shouldCauseBlind, int sizeType)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        // sizeType 1 to 3 selects the collider; any other value configures none and leaves
        // damageCollider as assigned in the inspector.
        switch (sizeType)
        {
            case 1:
                skillDamageColliderLevel1.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
                damageCollider = skillDamageColliderLevel1.GetComponent<Collider2D>();
                if (shouldCauseBlind)
                {
                    skillDamageColliderLevel1.SetStatusEffect(blindStatusEffect, 1.0f, false);
                }
                break;
            case 2:
                skillDamageColliderLevel2.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
                damageCollider = skillDamageColliderLevel2.GetComponent<Collider2D>();
                if (shouldCauseBlind)
                {
                    skillDamageColliderLevel2.SetStatusEffect(blindStatusEffect, 1.0f, false);
                }
                break;
            case 3:
                skillDamageColliderLevel3.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
                damageCollider = skillDamageColliderLevel3.GetComponent<Collider2D>();
                if (shouldCauseBlind)
                {
                    skillDamageColliderLevel3.SetStatusEffect(blindStatusEffect, 1.0f, false);
                }
                break;
        }
        // The state name is built from the size, so size 2 plays "Attack2".
        animator.Play("Attack" + sizeType.ToString());
        damageCollider.enabled = true;
    }
}
