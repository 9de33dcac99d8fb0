/*
 * Lumberjack skill that spawns a timed whirlpool, plus the component that runs it. WildWhirlpool
 * caches the player and hatchet in InitializeSkill, which must run before CanUseSkill or
 * ApplySkillEffect because both call into the hatchet. It places the whirlpool where the hatchet
 * is, or at the Lumberjack if the hatchet is attached. WildWhirlpoolAttack receives damage,
 * duration and hit delay through DefineParameters, toggles its damage collider at that delay until
 * the duration ends, and plays its End animation, with a looping sound running meanwhile.
 */
using UnityEngine;

public class WildWhirlpool : CharacterSkill
{
    public GameObject skillPrefab;
    public float skillDuration = 5f;
    public float sizeMultiplier = 1f;
    public float delayBetweenHits = 0.5f;
    private Lumberjack lumberjack;
    private Hatchet hatchet;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Level 2 adds 2 s (5 to 7). Level 3 sets size 1.3 and adds 20% damage rounded up, e.g. 10
        // + ceil(2.0) = 12. Level 4 cuts the hit delay to 0.35 s. Level 5 sets size 2 and delay
        // 0.25 s, adds 3 s, and adds 30% damage, e.g. 12 + ceil(3.6) = 16.
        if(currentLevel == 2)
        {
            skillDuration += 2f;
        }
        else if(currentLevel == 3)
        {
            sizeMultiplier = 1.3f;
            // Each of the three damage values gets its own rounded-up increase, so buffed, base
            // and unbuffed figures all grow at this level.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.2f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if (currentLevel == 4)
        {
            delayBetweenHits = 0.35f;
        }
        else if (currentLevel == 5)
        {
            sizeMultiplier = 2f;
            delayBetweenHits = 0.25f;
            skillDuration += 3f;
            skillDamage += Mathf.CeilToInt(skillDamage * 0.3f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.3f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        hatchet = lumberjack.GetHatchet();
    }

    /// <summary>
    /// Previews the next level's damage from the unbuffed value. At level 2 it adds level 3's 20%,
    /// at level 4 it adds level 5's 30%, and other levels use the base result.
    /// </summary>
    public override int GetSkillDamageForNextLevel()
    {
        if(currentLevel == 2)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if (currentLevel == 4)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
        return base.GetSkillDamageForNextLevel();
    }

    public override bool CanUseSkill(Transform characterTransform)
    {
        return hatchet.CanUseSkill(false);
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // If the hatchet cannot use the skill, nothing spawns and no cooldown starts.
        if (hatchet.CanUseSkill(false))
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Holds the spawn position: the hatchet's position while it is detached, or the
            // Lumberjack's position when it is attached.
            Vector3 hatchetThrowDirection = hatchet.transform.position;
            if (lumberjack.IsHatchedAttached())
            {
                hatchetThrowDirection = lumberjack.transform.position;
            }
            else
            {
                // Only a detached hatchet is told to use the skill, with the aim angle in degrees.
                hatchet.UseSkill(angle, false);
            }

            WildWhirlpoolAttack wildwhirlpoolObject = Instantiate(skillPrefab, hatchetThrowDirection, Quaternion.identity).GetComponent<WildWhirlpoolAttack>();
            wildwhirlpoolObject.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, delayBetweenHits);
            // Scale is multiplied after DefineParameters, on top of the prefab's own scale.
            wildwhirlpoolObject.transform.localScale *= sizeMultiplier;
            isInCooldown = true;
        }
    }
}

/// <summary>
/// Runs one whirlpool instance and stays idle until DefineParameters sets isInitialized.
/// </summary>
public class WildWhirlpoolAttack : MonoBehaviour
{
    public Collider2D damageCollider;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public SoundEffectsManager soundEffectsManager;
    public Animator animator;
    private float skillDuration;
    private float elapsedTime;
    private float elapsedTimeBetweenHits;
    private float delayBetweenHits;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private int bubbleAmount;
    private bool isVanishing;
    private bool isInitialized;

    /// <summary>
    /// OnDisable and OnDestroy both stop the loop sound, so it ends even if the object goes away
    /// before the End animation.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With delay 0.5 and duration 5, the collider flips its enabled state whenever more than
        // 0.5 s has built up, about ten flips, so hits come in on and off intervals rather than
        // continuously.
        if(isInitialized && !isVanishing)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime < skillDuration)
            {
                elapsedTimeBetweenHits += Time.deltaTime;
                if(elapsedTimeBetweenHits > delayBetweenHits)
                {
                    elapsedTimeBetweenHits = 0f;
                    damageCollider.enabled = !damageCollider.enabled;
                }
            }
            else
            {
                // Once the duration ends, isVanishing stops further updates, the collider keeps
                // whatever state it had, and the End animation takes over.
                soundEffectsManager.StopLoopSound();
                isVanishing = true;
                animator.Play("End");
            }
        }
    }

    /// <summary>
    /// Call once after instantiation: it gives the hit values to the SkillDamageCollider, marks the
    /// attack initialized so Update starts counting, and starts the loop sound.
    /// </summary>
    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float _skillDuration, float _delayBetweenHits)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = _skillDuration;
        delayBetweenHits = _delayBetweenHits;
        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        isInitialized = true;
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Wild_Whirlpool");
    }
}
