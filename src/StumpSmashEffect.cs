/*
 * Runs one smash from charging to landing. Before release, Update shrinks a circle indicator that
 * follows the player. Each time the circle empties, the charge level rises, up to chargesAmount,
 * and charging is 40% slower while the player moves. StartJump fixes the level, scales damage,
 * knockback and the target indicator by it, and starts the Lumberjack's jump. ActivateSkillEffects
 * then runs a timed sequence: impact sound, a short damage window, lumber-paid stakes, optional
 * hatchet water pillars, and finally destruction. ResetCharge destroys the effect without
 * attacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StumpSmashEffect : MonoBehaviour
{
    public GameObject stakePrefab;

    public GameObject waterPillarPrefab;

    public List<Transform> diagonalStakeSpawnPoints = new List<Transform>();

    public List<Transform> stakeSpawnPoints = new List<Transform>();

    public List<Transform> hatchetWaterPillarSpawnPoints = new List<Transform>();

    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;

    public GameObject damageEffect;

    public GameObject damageIndicator;

    public ChoppingSkillDamageCollider skillDamageCollider;

    public Collider2D damageCollider;

    public Animator stumpSmashLandingEffectAnimator;

    public StunDebuff stunDebuff;

    /// <summary>
    /// Seconds between successive water pillars in ProcessSkillEffects.
    /// </summary>
    private float delayBetweenPillars = 0.25f;

    /// <summary>
    /// The circle's starting x scale, read in DefineParameters; each charge step shrinks the circle
    /// from it toward zero and then restores it.
    /// </summary>
    private float initialScale;

    private float elapsedTime;

    private float chargeDuration;

    private int chargesAmount;

    private Lumberjack lumberjack;

    /// <summary>
    /// Charge level from 1 to chargesAmount; it picks the damage tier, sounds, stakes and pillar
    /// damage.
    /// </summary>
    private int currentCharge;

    private int skillDamage;

    private float skillKnockback;

    private float critChance;

    private bool hasReleasedCharge;

    /// <summary>
    /// Lumber thresholds for diagonal and straight stakes; only one of these costs is paid, even
    /// when both kinds spawn.
    /// </summary>
    private int lumberCostForLvl2;

    private int lumberCostForLvl3;

    private bool isMaxLevel;

    private bool shouldSpawnStakes;

    private bool shouldSpawnStakesDiagonal;

    private bool shouldCauseStun;

    public void DefineParameters(Lumberjack _lumberjack, int _skillDamage, float _skillKnockback, float _critChance, float _preparationDuration, int _chargesAmount, int _lumberCostForLvl2, int _lumberCostForLvl3, bool _isMaxLevel, bool _shouldSpawnStakes, bool _shouldSpawnStakesDiagonal, bool _shouldCauseStun)
    {
        lumberjack = _lumberjack;
        chargeDuration = _preparationDuration;
        initialScale = circleIndicator.localScale.x;
        elapsedTime = 0f;
        // Charging starts at level 1, so an immediate release still lands a level-1 smash.
        currentCharge = 1;
        lumberCostForLvl2 = _lumberCostForLvl2;
        lumberCostForLvl3 = _lumberCostForLvl3;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        chargesAmount = _chargesAmount;
        isMaxLevel = _isMaxLevel;
        shouldCauseStun = _shouldCauseStun;
        shouldSpawnStakes = _shouldSpawnStakes;
        shouldSpawnStakesDiagonal = _shouldSpawnStakesDiagonal;
    }

    public void ResetToPlayerPosition()
    {
        damageIndicator.transform.position = lumberjack.transform.position;
    }

    private void Update()
    {
        // Once released, or at full charge, the circle stops following and scaling.
        if (!hasReleasedCharge && currentCharge < chargesAmount)
        {
            circleIndicator.transform.position = lumberjack.transform.position;
            float moveSlowdown = 0f;
            if (lumberjack.IsMoving())
            {
                moveSlowdown = 0.4f;
            }
            // Example: at 60 fps while moving, each frame adds 0.6 × 1/60 s, so a 1 s step takes
            // about 1.67 s.
            elapsedTime += Time.deltaTime - Time.deltaTime * moveSlowdown;
            // Lerp clamps its fraction to 0–1, so the scale never goes below zero.
            float indicatorScale = Mathf.Lerp(initialScale, 0f, elapsedTime / chargeDuration);
            circleIndicator.localScale = new Vector3(indicatorScale, indicatorScale, circleIndicator.localScale.z);
            if (elapsedTime > chargeDuration)
            {
                // Overshoot is dropped, and the next step starts from zero.
                elapsedTime = 0f;
                currentCharge++;
                lumberjack.UpdateSkillCharge(currentCharge);
                if (currentCharge == chargesAmount)
                {
                    // At the last level the circle is hidden instead of refilled.
                    circleIndicator.gameObject.SetActive(false);
                }
                else
                {
                    circleIndicator.localScale = new Vector3(initialScale, initialScale, circleIndicator.localScale.z);
                }
            }
        }
    }

    public void IncreaseSkillCharge()
    {
        // Setting elapsedTime to chargeDuration lets the next Update finish the current step,
        // because that frame adds time and the check is strictly greater-than.
        elapsedTime = chargeDuration;
    }

    public void StartJump(Vector3 destination)
    {
        circleIndicator.gameObject.SetActive(false);
        hasReleasedCharge = true;
        // Example with 10 damage: level 1 hits for 10; level 2 hits for ceil(25.0) = 25 with 1.2×
        // knockback and a 1.4× indicator; level 3 hits for 50 with 1.5× knockback and a 2×
        // indicator, and turns on super-charged lumber if learned.
        if (currentCharge == 1)
        {
            lumberjack.InitiateJump(this, destination);
            skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
        else if (currentCharge == 2)
        {
            lumberjack.InitiateJump(this, destination);
            skillDamageCollider.SetAttributes(Mathf.CeilToInt((float)skillDamage * 2.5f), skillKnockback * 1.2f, critChance, damageEffect, true);
            // Scales multiply the current indicator size, which holds because StartJump runs once
            // per effect.
            damageIndicator.transform.localScale *= 1.4f;
        }
        else if (currentCharge == 3)
        {
            lumberjack.InitiateJump(this, destination);
            skillDamageCollider.SetAttributes(skillDamage * 5, skillKnockback * 1.5f, critChance, damageEffect, true);
            damageIndicator.transform.localScale *= 2f;
            if (lumberjack.IsSuperChargedLumberLearned())
            {
                lumberjack.ToggleSuperChargedLumber(true);
            }
        }
        // Set by level 3 of the skill, so the stun applies to smashes at every charge level.
        if (shouldCauseStun)
        {
            skillDamageCollider.SetStatusEffect(stunDebuff, 1f);
        }
        // The charge level is passed on to the collider's tree-cut handling.
        skillDamageCollider.DefineTreeCutParameters(currentCharge);
        damageIndicator.transform.position = destination;
        damageIndicator.SetActive(true);
    }

    public void ActivateSkillEffects()
    {
        StartCoroutine(ProcessSkillEffects());
    }

    private IEnumerator ProcessSkillEffects()
    {
        if (currentCharge == 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_Impact_1");
        }
        else if (currentCharge == 2)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_Impact_2");
        }
        else if (currentCharge == 3)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_Impact_3");
        }
        // The collider hits for 0.3 s only; 0.4 s then pass before any stakes rise.
        damageCollider.enabled = true;
        stumpSmashLandingEffectAnimator.Play("Impact");
        yield return new WaitForSeconds(0.3f);
        damageCollider.enabled = false;
        // Only one cost is charged. If both checks pass, lumberCost ends as lumberCostForLvl3
        // because it is assigned last. Example: with costs 2 and 4 and 5 lumber held, both kinds
        // spawn but 4 is subtracted.
        int lumberCost = 0;
        yield return new WaitForSeconds(0.4f);
        // A level-2 smash spawns stakes only at max level, and a level-1 smash never does.
        if (currentCharge == 2)
        {
            if (isMaxLevel)
            {
                if (lumberjack.GetAmountOfLumber() >= lumberCostForLvl2)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_StakeRise");
                    SpawnDiagonalStakes(false);
                    lumberCost = lumberCostForLvl2;
                }
                if (lumberjack.GetAmountOfLumber() >= lumberCostForLvl3)
                {
                    SpawnStakes(false);
                    lumberCost = lumberCostForLvl3;
                }
                // When neither kind is affordable, this passes 0.
                lumberjack.DecreaseLumber(lumberCost);
            }
        }
        else if (currentCharge == 3)
        {
            if (isMaxLevel)
            {
                if (lumberjack.GetAmountOfLumber() >= lumberCostForLvl2)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_SmallStakes");
                    // The true flag makes each stake play its StakeArea animation.
                    SpawnDiagonalStakes(true);
                    lumberCost = lumberCostForLvl2;
                }
                if (lumberjack.GetAmountOfLumber() >= lumberCostForLvl3)
                {
                    SpawnStakes(true);
                    lumberCost = lumberCostForLvl3;
                }
                lumberjack.DecreaseLumber(lumberCost);
            }
            else
            {
                // Below max level, only a level-3 smash spawns stakes, and each kind also needs
                // its unlock flag.
                if (shouldSpawnStakesDiagonal && lumberjack.GetAmountOfLumber() >= lumberCostForLvl2)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_StakeRise");
                    SpawnDiagonalStakes(false);
                    lumberCost = lumberCostForLvl2;
                }
                if (shouldSpawnStakes && lumberjack.GetAmountOfLumber() >= lumberCostForLvl3)
                {
                    SpawnStakes(false);
                    lumberCost = lumberCostForLvl3;
                }
                lumberjack.DecreaseLumber(lumberCost);
            }
        }
        yield return new WaitForSeconds(0.2f);
        // With the hatchet attached, one water pillar rises per spawn point, each 0.25 s after the
        // previous one.
        if (lumberjack.IsHatchedAttached())
        {
            for (int i = 0; i < hatchetWaterPillarSpawnPoints.Count; i++)
            {
                SpawnHatchedPillars(i);
                yield return new WaitForSeconds(delayBetweenPillars);
            }
        }
        // Destruction comes after all waits, at least 0.9 s after impact.
        Object.Destroy(base.gameObject);
    }

    public void SpawnStakes(bool isPoweredUpStake)
    {
        for (int i = 0; i < stakeSpawnPoints.Count; i++)
        {
            // Stakes deal half of five times base damage at any level, with no knockback; 10 base
            // damage gives ceil(25.0) = 25.
            Object.Instantiate(stakePrefab, stakeSpawnPoints[i].position, Quaternion.identity).GetComponent<StumpSmashStake>().DefineParameters(Mathf.CeilToInt((float)(skillDamage * 5) * 0.5f), 0f, critChance, damageEffect, isPoweredUpStake);
        }
    }

    public void SpawnDiagonalStakes(bool isPoweredUpStake)
    {
        for (int i = 0; i < diagonalStakeSpawnPoints.Count; i++)
        {
            Object.Instantiate(stakePrefab, diagonalStakeSpawnPoints[i].position, Quaternion.identity).GetComponent<StumpSmashStake>().DefineParameters(Mathf.CeilToInt((float)(skillDamage * 5) * 0.5f), 0f, critChance, damageEffect, isPoweredUpStake);
        }
    }

    public void SpawnHatchedPillars(int index)
    {
        WaterPillar waterPillar = Object.Instantiate(waterPillarPrefab, hatchetWaterPillarSpawnPoints[index].position, Quaternion.identity).GetComponent<WaterPillar>();
        // Pillar damage is half the smash tier times the hatchet modifier. With 10 damage and a
        // 1.2 modifier, the levels give 6, 15 and 30.
        if (currentCharge == 1)
        {
            waterPillar.DefineParameters(Mathf.CeilToInt((float)skillDamage * 0.5f * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()), 0f, critChance, damageEffect);
        }
        else if (currentCharge == 2)
        {
            waterPillar.DefineParameters(Mathf.CeilToInt((float)skillDamage * 2.5f * 0.5f * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()), 0f, critChance, damageEffect);
        }
        else if (currentCharge == 3)
        {
            waterPillar.DefineParameters(Mathf.CeilToInt((float)(skillDamage * 5) * 0.5f * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()), 0f, critChance, damageEffect);
        }
    }

    public void ResetCharge()
    {
        // Ends a cancelled charge, skipping jump and impact.
        Object.Destroy(base.gameObject);
    }
}
