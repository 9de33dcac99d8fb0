/*
 * Timed tilled-soil area: it configures the buff and damage colliders for its size and plays the
 * stop animation once its duration runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class TillSoilEffect : MonoBehaviour
{
    public List<TilledSoilBuffCollider> tilledSoilBuffCollider = new List<TilledSoilBuffCollider>();
    public List<SkillDamageCollider> skillDamageColliders = new List<SkillDamageCollider>();
    public GameObject damageEffect;
    public Animator animator;

    private float skillDuration;
    private float elapsedTime;
    private bool isVanishing;
    private int currentSize;

    public void DefineParameters(float _skillDuration, int _skillDamage, float _skillKnockback, float _critChance, float _damageBuffToCrop, bool _shouldDropHeartWhenComplete, float _chanceOfDroppingHeart, int _currentSize)
    {
        skillDuration = _skillDuration;
        currentSize = _currentSize;

        // Size is 1-based, so size 3 uses index 2; both lists need at least currentSize entries,
        // and only that entry is set.
        tilledSoilBuffCollider[currentSize - 1].SetCropBuff(_damageBuffToCrop, _shouldDropHeartWhenComplete, _chanceOfDroppingHeart);
        skillDamageColliders[currentSize - 1].SetAttributes(_skillDamage, _skillKnockback, _critChance, damageEffect, true);
        animator.Play("Attack" + currentSize);
    }

    public void Update()
    {
        if (!isVanishing)
        {
            elapsedTime += Time.deltaTime;

            // isVanishing makes the stop animation play once; elapsedTime is reset but no longer
            // counted.
            if (elapsedTime >= skillDuration)
            {
                animator.Play("Stop" + currentSize);
                elapsedTime = 0;

                isVanishing = true;
            }
        }
    }

}
