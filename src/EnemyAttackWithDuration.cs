/*
 * Keeps an enemy attack object alive for a set number of seconds and plays an optional looping
 * sound while it exists. When time runs out the loop stops. The object then either plays its Stop
 * animation and goes idle or, without an animator, is destroyed. Disabling or destroying the
 * object also stops the loop.
 */
using UnityEngine;

public class EnemyAttackWithDuration : MonoBehaviour
{
    // Components
    public Animator animator;

    // Variables

    public float duration; // In Seconds
    private float elapsedTime;

    private bool finished;

    public SoundEffectsManager soundEffectsManager;
    public bool hasLoopSound;
    public string sfxPath;

    private void OnDisable()
    {
        if (hasLoopSound)
        {
            soundEffectsManager.StopLoopSound();
        }
    }

    private void OnDestroy()
    {
        if (hasLoopSound)
        {
            soundEffectsManager.StopLoopSound();
        }
    }

    private void Start()
    {
        if (hasLoopSound)
        {
            soundEffectsManager.PlayLoopSound(sfxPath);
        }
    }

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect, float _duration)
    {
        duration = _duration;

        if (hasLoopSound)
        {
            soundEffectsManager.PlayLoopSound(sfxPath);
        }
    }

    public void DefineParameters(int damage, float knockbackStrength, float critChance, float _duration)
    {
        duration = _duration;

        if (hasLoopSound)
        {
            soundEffectsManager.PlayLoopSound(sfxPath);
        }
    }

    void Update()
    {
        if(!finished)
        {
            elapsedTime += Time.deltaTime;

            // The check is strictly greater than, so with duration 2 the attack ends on the first
            // frame past 2 seconds. finished is set only on the animator path, because the other
            // path destroys the object.
            if (elapsedTime > duration)
            {
                if (hasLoopSound)
                {
                    soundEffectsManager.StopLoopSound();
                }

                if (animator != null)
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
