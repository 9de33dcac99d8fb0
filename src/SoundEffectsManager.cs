/*
 * Plays FMOD events for the object this component sits on. Fire-and-forget calls create an
 * instance, start it and release it at once, which lets FMOD free it when playback ends; these
 * sounds cannot be stopped afterwards. Two slots, loopingSound and stoppableSound, each hold one
 * instance that can be stopped later, and a new request stops and releases the old instance before
 * starting the new one. Attached instances follow this transform, and the loop slot accepts
 * parameter changes while it plays.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class SoundEffectsManager : MonoBehaviour
{
    /// <summary>
    /// The single looping slot means starting a new loop ends the previous one immediately.
    /// </summary>
    private EventInstance loopingSound;

    /// <summary>
    /// Defines a currently played sound event that will be stopable without disturbt any other sounds.
    /// </summary>
    private EventInstance stoppableSound;

    public void PlaySound(string eventPath)
    {
        // The sound plays at the current position and does not follow the object afterwards.
        RuntimeManager.PlayOneShot(eventPath, transform.position);
    }

    public void PlaySound(string eventPath, Vector3 position)
    {
        RuntimeManager.PlayOneShot(eventPath, position);
    }

    public void PlaySoundAndAttachToObject(string eventPath, Transform target)
    {
        EventInstance e = RuntimeManager.CreateInstance(eventPath);

        RuntimeManager.AttachInstanceToGameObject(e, target);
        e.start();
        // The handle is released right after start and not kept, so this sound plays to its end
        // and cannot be stopped from here.
        e.release();
    }

    public void PlayStoppableSound(string eventPath)
    {
        stoppableSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        stoppableSound.release();

        stoppableSound = RuntimeManager.CreateInstance(eventPath);
        // The Rigidbody2D is passed together with the transform so FMOD can also take velocity
        // from it.
        RuntimeManager.AttachInstanceToGameObject(stoppableSound, transform, GetComponent<Rigidbody2D>());
        stoppableSound.start();
    }

    public void PlaySoundWithParameter(string eventPath, string parameterName, float value)
    {
        EventInstance e = RuntimeManager.CreateInstance(eventPath);
        e.setParameterByName(parameterName, value);
        RuntimeManager.AttachInstanceToGameObject(e, transform);
        e.start();
        e.release();
    }

    /// <summary>
    /// The given instance is released after it starts, so the caller's handle is spent once the
    /// sound ends.
    /// </summary>
    public void PlaySoundWithParameter(EventInstance soundEvent, string parameterName, float value)
    {
        soundEvent.setParameterByName(parameterName, value);
        RuntimeManager.AttachInstanceToGameObject(soundEvent, transform);
        soundEvent.start();
        soundEvent.release();
    }

    /// <summary>
    /// This only changes a parameter on an instance that is already playing; it neither starts nor
    /// releases it.
    /// </summary>
    public void SetParameterForSoundEvent(EventInstance soundEvent, string parameterName, float value)
    {
        soundEvent.setParameterByName(parameterName, value);
    }

    public void PlayLoopSound(string eventPath)
    {
        loopingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        loopingSound.release();

        loopingSound = RuntimeManager.CreateInstance(eventPath);
        RuntimeManager.AttachInstanceToGameObject(loopingSound, transform, GetComponent<Rigidbody2D>());
        loopingSound.start();
    }

    public void PlayLoopSoundWithParameter(string eventPath, string parameterName, float value)
    {
        loopingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        loopingSound.release();
        loopingSound = RuntimeManager.CreateInstance(eventPath);
        RuntimeManager.AttachInstanceToGameObject(loopingSound, transform, GetComponent<Rigidbody2D>());
        loopingSound.setParameterByName(parameterName, value);
        RuntimeManager.AttachInstanceToGameObject(loopingSound, transform);
        loopingSound.start();
    }

    public void SetParameterForCurrentLoopingSound(string parameterName, float value)
    {
        loopingSound.setParameterByName(parameterName, value);
    }

    /// <summary>
    /// IMMEDIATE stop skips any fade-out written into the event.
    /// </summary>
    public void StopLoopSound()
    {
        loopingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        loopingSound.release();
    }

    public void StopSound()
    {
        stoppableSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        stoppableSound.release();
    }

    public void StopLoopingSoundWithEndParameter()
    {
        // Unlike StopLoopSound, this leaves the loop running and sets its End parameter to 1,
        // leaving the event's own logic to wind it down.
        loopingSound.setParameterByName("End", 1);
    }
}
