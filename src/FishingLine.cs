/*
 * Draws the line between an origin point and a connecting point. Each frame it stretches a sprite
 * to their distance, rotates it to face the origin, and sizes both colliders to match.
 * ActivateSharpLine turns on the damaging collider with a bleeding effect.
 */
using UnityEngine;

public class FishingLine : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Transform originPoint;
    public Transform connectingPoint;
    public BoxCollider2D threadCollider;
    public BoxCollider2D damageCollider;
    public Animator animator;
    private float yOffsetConnecting;
    private float yOffsetOrigin;
    private float elapsedTime;
    public SoundEffectsManager soundEffectsManager;
    public SkillDamageCollider skillDamageCollider;
    public BleedingDebuff bleedingDebuff;

    private void OnDisable()
    {
        // The looping sound is stopped whenever the line is disabled or destroyed.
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

    void Update()
    {
        AdjustThread();
    }

    public void AdjustThread()
    {
        // Does nothing until both points are set.
        if (connectingPoint != null && originPoint != null)
        {
            Vector3 point1 = new Vector3(originPoint.position.x, originPoint.position.y + yOffsetOrigin, originPoint.position.z);
            Vector3 point2 = new Vector3(connectingPoint.position.x, connectingPoint.position.y + yOffsetConnecting, connectingPoint.position.z);

            // The sprite grows along local x from the pivot. The colliders are therefore centered
            // at half the length, so a length of 6 gives offset 3 and size 6.
            spriteRenderer.size = new Vector2(Vector3.Distance(point1, point2), spriteRenderer.size.y);

            Vector3 relativePos = point1 - point2;
            transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(relativePos.y, relativePos.x) * 180f / Mathf.PI);

            threadCollider.offset = new Vector2(spriteRenderer.size.x / 2, threadCollider.offset.y);
            threadCollider.size = new Vector2(spriteRenderer.size.x, threadCollider.size.y);
            damageCollider.offset = new Vector2(spriteRenderer.size.x / 2, threadCollider.offset.y);
            damageCollider.size = new Vector2(spriteRenderer.size.x, threadCollider.size.y);

            // Only y follows the connecting point. The x value is kept, and z is taken from the
            // local position.
            transform.position = new Vector3(transform.position.x, point2.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Level 1 gives a 20% chance, level 2 gives 30%, and any other value, including 0, gives 40%.
    /// The effect is applied as an after-damage effect.
    /// </summary>
    public void ActivateSharpLine(int sharpLineLevel)
    {
        if(sharpLineLevel == 1)
        {
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 0.2f, true);
        }else if(sharpLineLevel == 2)
        {
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 0.3f, true);
        }else
        {
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 0.4f, true);
        }
        damageCollider.enabled = true;
    }
}
