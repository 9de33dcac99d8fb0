/*
 * Axe thrown by LumberingHurlSpawner that spins one full turn around its parent spawner while
 * dealing charge-scaled damage. SetParameters stores the damage data, sets up the collider, sound,
 * size and optional bleeding by charge level, and starts the spin. FixedUpdate advances the angle,
 * spawns an optional cutting wave once at the halfway point and stops the spin at the end.
 * FinishedRotation stops the looping sound, reports to the spawner so it can count finished axes,
 * and destroys the axe.
 */
using UnityEngine;

public class LumberingHurlProjectile : MonoBehaviour
{
    public Transform axeSpriteTransform;
    public ChoppingSkillDamageCollider skillDamageCollider;
    public Animator animator;
    public BleedingDebuff bleedingDebuff;
    public SoundEffectsManager soundEffectsManager;
    public GameObject cuttingWavePrefab;

    /// <summary>
    /// The spawner to notify when this axe finishes; it is also this axe's transform parent.
    /// </summary>
    private LumberingHurlSpawner mySpawner;
    private Vector3 initialRotation;
    private Vector3 finalRotation;
    private float rotationDuration;
    private float rotationElapsedTime;
    private bool isRotating;
    private int chargeLevel;

    private bool shouldSpawnCutWave;
    private int skillDamage;
    private float critChance;
    private GameObject hitEffect;
    /// <summary>
    /// Guards the cut wave so it spawns at most once per spin.
    /// </summary>
    private bool alreadySpawnedCutWave;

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
    }

    private void FixedUpdate()
    {
        if (!isRotating)
        {
            return;
        }

        rotationElapsedTime += Time.deltaTime;
        transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, rotationElapsedTime / rotationDuration);

        // With a 1 s duration, the wave appears on the first step past 0.5 s.
        if (shouldSpawnCutWave && !alreadySpawnedCutWave && rotationElapsedTime > rotationDuration/2)
        {
            alreadySpawnedCutWave = true;
            SpawnCutWave();
        }
        
        if (rotationElapsedTime > rotationDuration)
        {
            soundEffectsManager.SetParameterForCurrentLoopingSound("End", 1);
            transform.eulerAngles = finalRotation;
            animator.Play("Stop");
            isRotating = false;
        }
    }

    public void SetParameters(LumberingHurlSpawner spawner, int _damage, float _critChance, GameObject _hitEffect, float _rotationDuration, float _initialRotation, float _finalRotation, int _chargeLevel, bool _shouldCauseBleeding, bool _shouldSpawnCutWave)
    {
        mySpawner = spawner;
        chargeLevel = _chargeLevel;
        initialRotation = new Vector3(0, 0, _initialRotation);
        finalRotation = new Vector3(0, 0, _finalRotation);
        rotationDuration = _rotationDuration;

        skillDamage = _damage;
        critChance = _critChance;
        hitEffect = _hitEffect;

        // Base damage 7 becomes 7, ceil(17.5) = 18 or 35 for charges 1, 2 and 3. Charges 2 and 3
        // also enlarge the axe sprite by 1.5 or 2.
        if (_chargeLevel == 1)
        {
            skillDamageCollider.SetAttributes(skillDamage, 0, critChance, hitEffect, true);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Lumbering_Hurl_1");
        }
        else if (_chargeLevel == 2)
        {
            skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage *2.5f), 0, critChance, hitEffect, true);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Lumbering_Hurl_2");
            axeSpriteTransform.localScale *= 1.5f;
        }
        else if (_chargeLevel == 3)
        {
            skillDamageCollider.SetAttributes(skillDamage * 5, 0, critChance, hitEffect, true);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Lumbering_Hurl_3");

            // Initial angles come from eulerAngles, which Unity reports between 0 and 360, so a
            // value between 90 and 270 means aiming left. The axe is then shifted 0.75 along the
            // parent's x toward that side.
            if(initialRotation.z > 90 && initialRotation.z < 270)
            {
                transform.localPosition = new Vector3(-0.75f, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(0.75f, transform.localPosition.y, transform.localPosition.z);
            }

            axeSpriteTransform.localScale *= 2f;
        }

        // Passes the charge level on so tree cutting can depend on it.
        skillDamageCollider.DefineTreeCutParameters(_chargeLevel);

        if (_shouldCauseBleeding)
        {
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 1, true);
        }

        // Damage, crit and hit effect are kept in fields because the cut wave is built from them
        // later.
        shouldSpawnCutWave = _shouldSpawnCutWave;

        animator.SetFloat("chargeLevel", _chargeLevel);
        animator.Play("Rotate");
        transform.eulerAngles = initialRotation;
        isRotating = true;
    }

    private void SpawnCutWave()
    {
        // The wave is not parented and spawns at the axe sprite's world position with no rotation.
        SkillDamageCollider newSkillDamageCollider = Instantiate(cuttingWavePrefab, axeSpriteTransform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();

        // The wave deals half the axe's damage, rounded up: base 7 at charge 2 gives ceil(8.75) =
        // 9. It grows by the same 1.5 or 2 as the axe.
        if (chargeLevel == 1)
        {
            newSkillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 0.5f), 0, critChance, hitEffect, true);
        }
        else if (chargeLevel == 2)
        {
            newSkillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 2.5f * 0.5f), 0, critChance, hitEffect, true);
            newSkillDamageCollider.transform.localScale *= 1.5f;
        }
        else if (chargeLevel == 3)
        {
            newSkillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 5 * 0.5f), 0, critChance, hitEffect, true);
            newSkillDamageCollider.transform.localScale *= 2f;
        }
    }

    void FinishedRotation()
    {
        soundEffectsManager.StopLoopSound();
        mySpawner.NotifyAxeDestruction();
        Destroy(gameObject);
    }
}
