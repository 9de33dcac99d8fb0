// Stand-in for Unity's Cinemachine package (not the real package): CinemachineVirtualCamera, CinemachineImpulseSource
// and its impulse definition. They hold their values; no camera is moved or shaken here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The transform the camera follows.</summary>
        public Transform m_Follow;
    }

    [System.Serializable]
    public class CinemachineImpulseDefinition
    {
        [System.Serializable]
        public struct EnvelopeDefinition
        {
            public float m_SustainTime;
        }

        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
        public EnvelopeDefinition m_TimeEnvelope;
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();

        /// <summary>Sends a camera shake as the definition describes; with no camera to shake, nothing
        /// follows from it.</summary>
        public void GenerateImpulse()
        {
        }
    }
}
