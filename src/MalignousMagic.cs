/*
 * Fixed-position projectile that plays its magic sound event, setting the End parameter to 0 to
 * start the sound and to 1 to stop it.
 */
using UnityEngine;

public class MalignousMagic : FixedPositionProjectile
{
    public SoundEffectsManager soundEffectsManager;


    public void StartSound()
    {
        soundEffectsManager.PlaySoundWithParameter("event:/SFX/Enemies/Malignous/Magic", "End", 0);
    }

    public void StopSound()
    {
        soundEffectsManager.PlaySoundWithParameter("event:/SFX/Enemies/Malignous/Magic", "End", 1);
    }
}
