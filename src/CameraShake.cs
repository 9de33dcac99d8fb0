/*
 * Triggers Cinemachine impulses through one shared instance, either as single shakes or as a
 * repeating pulse. Both preset methods return early when the screen-shake setting is off.
 * Otherwise they write amplitude, frequency and sustain time into the impulse definition before
 * generating. StartShakingCamera runs a coroutine that fires an impulse every 0.1 seconds until
 * StopShakingCamera clears the shared isPulsing flag.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    CinemachineImpulseSource impulseSource;

    /// <summary>
    /// Shared by the SpawnImpulses loop and StopShakingCamera; the loop checks it after each 0.1 s
    /// wait.
    /// </summary>
    bool isPulsing;

    private void Awake()
    {
        // Only the first CameraShake to awake becomes the instance and fetches its impulse source;
        // later ones keep a null impulseSource.
        if(instance == null)
        {
            instance = this;
            impulseSource = GetComponent<CinemachineImpulseSource>();
        }
    }

    //Setting parameters
    public void ShakeCamera(float duration, float amplitude, float frequency)
    {
        impulseSource.m_ImpulseDefinition.m_AmplitudeGain = amplitude;
        impulseSource.m_ImpulseDefinition.m_FrequencyGain = frequency;
        impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = duration;
        // This overload skips the screen-shake setting check, so it shakes even when the player
        // has disabled shaking.
        impulseSource.GenerateImpulse();
    }

    public void ShakeCamera(CameraShakeType type)
    {
        if(!SettingsManager.instance.LoadScreenShakeSetting())
        {
            return;
        }

        switch(type)
        {
            case CameraShakeType.SuperStrong:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 4;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 4;
                impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.1f;
                break;
            case CameraShakeType.Strong:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 2;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 2;
                impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.1f;
                break;
           case CameraShakeType.Medium:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.5f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 2;
                impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.1f;
                break;
           case CameraShakeType.Weak:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.15f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 0.15f;
                impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.08f;
                break;
           case CameraShakeType.FootStep:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.05f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 0.05f;
                impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.05f;
                break;
           case CameraShakeType.None:
                break;
        }

        // None leaves the definition as it was last set, so skipping generation avoids replaying
        // the previous shake's values.
        if (type != CameraShakeType.None)
        {
            impulseSource.GenerateImpulse();
        }


    }

    //Start shaking the camera, must stop
    public void StartShakingCamera(CameraShakeType type)
    {
        if(!SettingsManager.instance.LoadScreenShakeSetting())
        {
            return;
        }

        switch (type)
        {
            case CameraShakeType.SuperStrong:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 4;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 4;
                break;
            case CameraShakeType.Strong:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 2;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 2;
                break;
            case CameraShakeType.Medium:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.5f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 2;
                break;
            case CameraShakeType.Weak:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.5f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 0.5f;
                break;
            case CameraShakeType.FootStep:
                impulseSource.m_ImpulseDefinition.m_AmplitudeGain = 0.25f;
                impulseSource.m_ImpulseDefinition.m_FrequencyGain = 0.25f;
                break;
            case CameraShakeType.None:
                break;
        }

        // Every continuous preset uses a 0.1 s sustain, equal to the wait between pulses in
        // SpawnImpulses, so consecutive impulses run back to back.
        impulseSource.m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime = 0.1f;

        if (type != CameraShakeType.None)
        {
            // Each call starts another coroutine; two calls without a stop run two loops on the
            // same flag, and one StopShakingCamera ends both.
            StartCoroutine(SpawnImpulses());
        }
    }

    //Spawn impulses continously
    private IEnumerator SpawnImpulses()
    {
        isPulsing = true;
        while (isPulsing)
        {
            impulseSource.GenerateImpulse();
            yield return new WaitForSeconds(0.1f);
        }
    }

    //Stop the shaking
    public void StopShakingCamera()
    {
        // The running loop sees this after its current wait and exits without generating another
        // impulse.
        isPulsing = false;
    }
}
