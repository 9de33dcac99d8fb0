/*
 * Keeps a damaging attack alive for a set time. DefineParameters passes the damage values to the
 * SkillDamageCollider and may start a looping sound. Update then counts time until the duration is
 * exceeded, stops the sound, and either plays the animator's "Stop" state or destroys the object.
 */
using UnityEngine;

public class AttackWithDuration : MonoBehaviour
{
    public Animator animator;
    public float duration;
    public SkillDamageCollider skillDamageCollider;
    public SoundEffectsManager soundEffectsManager;

    public bool hasLoopSound;
    public string sfxPath;


    protected float elapsedTime = 0;
    protected bool finished = false;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect, float _duration)
    {
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, damageEffect, true);
        duration = _duration;

        if(hasLoopSound)
        {
            soundEffectsManager.PlayLoopSound(sfxPath);
        }
    }

    public void DefineParameters(int damage, float knockbackStrength, float critChance, float _duration)
    {
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, true);
        duration = _duration;

        if (hasLoopSound)
        {
            soundEffectsManager.PlayLoopSound(sfxPath);
        }
    }

    private void Update()
    {
        if(!finished)
        {
            elapsedTime += Time.deltaTime;

            // duration is public, so its Inspector value applies until DefineParameters overwrites
            // it.
            if (elapsedTime > duration)
            {
                if (hasLoopSound)
                {
                    soundEffectsManager.StopLoopSound();
                }

                // With an animator, finished halts all further counting and this component does
                // not destroy the object itself. Without one, the object is destroyed at once.
                if(animator != null)
                {
                    animator.Play("Stop");
                    finished = true;
                }
                else
                { 
                    Destroy(gameObject);
                }
            }
        }
    }
}
