/*
 * Turns a pointer toward a target as seen from the main camera. The pointer's image is shown only
 * while the target is outside the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPointer : MonoBehaviour
{
    public Transform targetPosition;
    public UnityEngine.UI.Image pointerImage;
    private Camera uiCamera;

    public void InitializePointer(Camera _uiCamera)
    {
        uiCamera = _uiCamera;
    }

    public void UpdatePointer()
    {
        RotatePointer();
        CheckOffScreenStatus();
    }

    private void RotatePointer()
    {
        Vector3 cameraPos = Camera.main.transform.position;
        // The camera's Z is zeroed before subtracting; the angle uses only X and Y, so normalizing
        // does not change it.
        cameraPos.z = 0f;
        Vector3 toPosition = (targetPosition.position - cameraPos).normalized;
        // For example, a target straight above the camera gives 90 degrees, and one to the left
        // gives 180.
        float angle = Mathf.Atan2(toPosition.y, toPosition.x) * Mathf.Rad2Deg;
        this.transform.localEulerAngles = new Vector3(0f, 0f, angle);
    }

    private void CheckOffScreenStatus()
    {
        Vector3 currentObjectPosition = Camera.main.WorldToScreenPoint(targetPosition.position);
        bool isObjectOffScreen = false;

        // The edges are inclusive, so a target exactly on the screen border counts as off screen
        // and shows the pointer.
        if (currentObjectPosition.x <= 0 || currentObjectPosition.x >= Screen.width || currentObjectPosition.y <= 0 || currentObjectPosition.y >= Screen.height)
        {
            isObjectOffScreen = true;
        }

        if (isObjectOffScreen)
        {
            pointerImage.enabled = true;
        }
        else
        {
            pointerImage.enabled = false;
        }
    }
}
