using UnityEngine;

/// <summary>
/// Forwards animation events to the CameraShake singleton, which must already exist.
/// </summary>
public class CameraShakerHelper : MonoBehaviour
{
    //Script used in animation events to provide camera shake functions
    public void ShakeCamera(CameraShakeType type)
    {
        CameraShake.instance.ShakeCamera(type);
    }

    public void StartShakingCamera(CameraShakeType type)
    {
        CameraShake.instance.StartShakingCamera(type);
    }

    public void StopShakingCamera()
    {
        CameraShake.instance.StopShakingCamera();
    }

}
