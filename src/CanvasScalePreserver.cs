/*
 * Each frame gives this canvas an x scale with its y scale as magnitude and the character's x
 * scale as factor, e.g. y 0.5 and character x -1 give x -0.5.
 */
using UnityEngine;

public class CanvasScalePreserver : MonoBehaviour
{
    public Transform characterTransform;

    // Update is called once per frame
    public void Update()
    {
        transform.localScale = new Vector3(transform.localScale.y * characterTransform.localScale.x, transform.localScale.y, transform.localScale.z);
    }
}
