/*
 * Sets the arrow's world rotation from Euler angles in degrees.
 */
using UnityEngine;

public class IndicatorArrow : MonoBehaviour
{
    public Transform arrowTransform;

    public void DefineRotation(Vector3 rotation)
    {
        arrowTransform.rotation = Quaternion.Euler(rotation);
    }
}
