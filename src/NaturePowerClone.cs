/*
 * Drives one clone of a nature-power attack. DefineParameters stores the damage values and the
 * clone's index and sets the animator's CloneIndex parameter; only clone 0 plays a cast sound,
 * chosen by clone count. SpawnExplosion creates the explosion prefab that matches the index and
 * passes it the damage values. With repetition on, the first explosion switches the clone to Idle
 * and arms a timer in Update that replays Attack after the delay, and the next explosion destroys
 * the clone. Without repetition, the first explosion destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NaturePowerClone : MonoBehaviour
{
    public Animator animator;

    public Transform explosionSpawnPoint;

    public GameObject damageEffect;

    public List<GameObject> explosionPrefabs = new List<GameObject>();
    public SoundEffectsManager soundEffectsManager;

    private int skillDamage;

    private float skillKnockback;

    private float critChance;

    private bool shouldRepeat;

    private float delayForSecondExplosion;

    private float elapsedTime;

    private bool isRepeating;

    private bool alreadyRepeated;

    /// <summary>
    /// Also indexes explosionPrefabs, so it must be below that list's count.
    /// </summary>
    private int cloneIndex;

    private int skillID;

    private void Start()
    {

    }

    private void Update()
    {
        // isRepeating is set only by the first SpawnExplosion and is cleared here, so Attack
        // replays at most once; elapsedTime never needs a reset because this timer runs a single
        // time.
        if (shouldRepeat && isRepeating)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > delayForSecondExplosion)
            {
                isRepeating = false;
                animator.Play("Attack", 0, 0f);
                // Only clone 0 plays sound, so a cast gives one sound instead of one per clone.
                if (cloneIndex == 0)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Nature_Power_Max");
                }
            }
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool _shouldRepeat, int _cloneIndex, float _delayForSecondExplosion, int _cloneAmount, int _skillID)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldRepeat = _shouldRepeat;
        delayForSecondExplosion = _delayForSecondExplosion;
        cloneIndex = _cloneIndex;
        skillID = _skillID;
        animator.SetFloat("CloneIndex", cloneIndex);
        if (cloneIndex == 0)
        {
            // Example: 4 clones play the normal sound and 5 or more play the Max sound.
            if (_cloneAmount < 5)
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Nature_Power");
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Nature_Power_Max");
            }
        }
    }

    private void SpawnExplosion()
    {
        SkillDamageCollider explosionCollider = Object.Instantiate(explosionPrefabs[cloneIndex], explosionSpawnPoint.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        explosionCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        explosionCollider.skillID = skillID;
        if (shouldRepeat)
        {
            // alreadyRepeated tells the first explosion apart from the second.
            if (!alreadyRepeated)
            {
                alreadyRepeated = true;
                isRepeating = true;
                animator.Play("Idle", 0, 0f);
            }
            else
            {
                Object.Destroy(base.gameObject);
            }
        }
        else
        {
            Object.Destroy(base.gameObject);
        }
    }
}
