// Stand-in for Unity's Cinemachine package (not the real package): the Cinemachine.PostFX namespace, which a script
// imports but uses nothing from.
namespace Cinemachine.PostFX
{
    public class CinemachineVolumeSettings : UnityEngine.MonoBehaviour
    {
    }
}
