/*
 * Stretches and turns a sprite each frame so it spans from an origin transform to a connecting
 * transform, each with its own vertical offset. It also stops a looping sound when disabled or
 * destroyed. Both ends must be set through the Define methods before anything is drawn.
 */
using UnityEngine;

public class ShieldConnectionThread : MonoBehaviour
{
    public bool hasDuration = true;

    public SpriteRenderer spriteRenderer;
    public Animator animator;

    public Transform originPoint;

    public Transform connectingPoint;

    public float timeToDisappear;

    public SoundEffectsManager soundEffectsManager;

    private float yOffsetConnecting;
    private float yOffsetOrigin;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineOriginPoint(Transform _originPoint, float _yOffset)
    {
        originPoint = _originPoint;
        yOffsetOrigin = _yOffset;
    }

    public void DefineConnectingPoint(Transform _connectingPoint, float _yOffset)
    {
        connectingPoint = _connectingPoint;
        yOffsetConnecting = _yOffset;
    }

    private void Update()
    {
        AdjustThread();
    }

    public void AdjustThread()
    {
        if(connectingPoint != null && originPoint != null)
        {
            // The sprite is anchored at the origin without its offset, while length and angle use
            // the offset points; e.g. origin (0,0) with offset 1 and target (3,5) with offset 0
            // give length 5 at about 53 degrees.
            transform.position = originPoint.transform.position;

            Vector3 origin = new Vector3(originPoint.position.x, originPoint.position.y + yOffsetOrigin, originPoint.position.z);
            Vector3 target = new Vector3(connectingPoint.position.x, connectingPoint.position.y + yOffsetConnecting, connectingPoint.position.z);
            // Only the width changes; size only has an effect when the renderer uses sliced or
            // tiled draw mode.
            spriteRenderer.size = new Vector2(Vector3.Distance(origin, target), spriteRenderer.size.y);

            Vector3 difference = target - origin;

            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(difference.y, difference.x) * 180 / Mathf.PI);
        }
    }
}
