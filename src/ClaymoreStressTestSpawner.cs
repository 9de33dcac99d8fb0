/*
 * Drives a charged claymore skill in two phases. DefineParameters stores the stats and starts the
 * charge loop sound. Each frame while charging, the object follows the blacksmith and shrinks the
 * circle indicator toward zero over chargeDuration; once that time passes, it flags the skill as
 * fully charged and swaps to the charged visual and sound. StartAttack either begins the attack,
 * if charged, or cancels. ResetCharge also cancels. During the attack, the object stays where it
 * was released, waits initialDelay, and then spawns one spike every spikeDelay at random points
 * around itself until spikeAmount is reached, then destroys itself.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Serialization;

public class ClaymoreStressTestSpawner : MonoBehaviour
{
    public GameObject hanviltonChargedIndicator;
    public GameObject spikePrefab;
    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;
    
    /// <summary>
    /// This is never reset, so each spawner instance waits 0.5 seconds only once, at the start of
    /// its attack phase.
    /// </summary>
    private float initialDelay = 0.5f;
    private StressTest skill;
    private float initialScale;
    private float elapsedTime;
    private bool isFullyCharged;
    private float chargeDuration;
    private Blacksmith blacksmith;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private bool isAttacking;
    private int spikeAmount;
    private int spikesSummoned;
    private float spikeDelay;
    private Claymore claymore;
    private float spikeRadius;
    private float spikeSizeMultiplier;

    private void OnDestroy()
    {
        // The loop sound is stopped on both destroy and disable, so the charge sound ends
        // whichever way the object goes away.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(StressTest _skill, Claymore weapon, Blacksmith _blacksmith, int _skillDamage, float _skillKnockback,
        float _critChance, float _preparationDuration, int _spikeAmount, float _spikeDelay, float _spikeRadius, float _spikeSizeMultiplier)
    {
        skill = _skill;
        blacksmith = _blacksmith;
        chargeDuration = _preparationDuration;
        // The shrink starts from the indicator's current x scale, so the indicator's size in the
        // prefab sets the starting size.
        initialScale = circleIndicator.localScale.x;
        claymore = weapon;
        elapsedTime = 0;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        spikeAmount = _spikeAmount;
        spikeDelay = _spikeDelay;
        spikeRadius = _spikeRadius;
        spikeSizeMultiplier = _spikeSizeMultiplier;
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Charge_Up");
    }

    private void Update()
    {
        if (!isAttacking)
        {
            // The spawner tracks the blacksmith only while charging. Once attacking, it stays put,
            // so the spikes centre on the release point.
            transform.position = blacksmith.transform.position;
            if (!isFullyCharged)
            {
                elapsedTime += Time.deltaTime;
                // Lerp clamps its fraction to 1. For example, with chargeDuration 2 and
                // elapsedTime 1, the scale is half of initialScale.
                float newScale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(newScale, newScale, circleIndicator.localScale.z);
                // elapsedTime is reset here so the attack phase can reuse the same timer for spike
                // spacing.
                if (elapsedTime > chargeDuration)
                {
                    elapsedTime = 0;
                    isFullyCharged = true;
                    skill.SetFullyChargedStatus(true);
                    circleIndicator.gameObject.SetActive(false);
                    Instantiate(hanviltonChargedIndicator, blacksmith.transform.position, Quaternion.identity);
                    soundEffectsManager.StopLoopSound();
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/1st_Charge");
                }
            }
        }
        else
        {
            // This return skips spike timing entirely until the delay has run out, so spikeDelay
            // only starts counting afterward.
            if (initialDelay > 0)
            {
                initialDelay -= Time.deltaTime;
                return;
            }
            if (spikesSummoned < spikeAmount)
            {
                // At most one spike spawns per frame. For example, with spikeAmount 5 and
                // spikeDelay 0.1, there are about five spikes roughly 0.1 seconds apart, and the
                // object is destroyed on the frame after the fifth.
                elapsedTime += Time.deltaTime;
                if (elapsedTime > spikeDelay)
                {
                    elapsedTime = 0;
                    SpawnSpike();
                    spikesSummoned++;
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public void StartAttack()
    {
        if (isFullyCharged)
        {
            elapsedTime = 0;
            isAttacking = true;
            skill.SetFullyChargedStatus(false);
            // The blacksmith's own attack receives double the skill damage, while the spikes use
            // the stored, undoubled skillDamage.
            blacksmith.InitiateClaymoreStressTest(skillDamage * 2, skillKnockback);
            skill.isInCooldown = true;
        }
        else
        {
            // Releasing before the charge completes cancels exactly like ResetCharge: it stops the
            // sound, notifies the blacksmith, clears the charged status and destroys the object.
            soundEffectsManager.StopLoopSound();
            blacksmith.ReleasedStressTestCharge();
            skill.SetFullyChargedStatus(false);
            Destroy(gameObject);
        }
    }

    private void SpawnSpike()
    {
        // The Vector2 becomes a Vector3 with z set to 0, which gives a point within spikeRadius of
        // the spawner on the 2D plane.
        Vector3 randomPosition = Random.insideUnitCircle * spikeRadius;
            
        GameObject newSpike = Instantiate(spikePrefab, transform.position + randomPosition, Quaternion.identity);
        ClaymoreStressTestSpike spikeScript = newSpike.GetComponent<ClaymoreStressTestSpike>();
        spikeScript.DefineParameters(skillDamage, skillKnockback, critChance, claymore.GetCurrentElementalAugment(), spikeSizeMultiplier);
        // The scale is applied after DefineParameters. The same multiplier is also passed to the
        // spike so it can size anything that spike spawns.
        newSpike.transform.localScale *= spikeSizeMultiplier;
    }

    public void ResetCharge()
    {
        skill.SetFullyChargedStatus(false);
        blacksmith.ReleasedStressTestCharge();
        soundEffectsManager.StopLoopSound();
        Destroy(gameObject);
    }
}
