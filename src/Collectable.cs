/*
 * Base for pickups that pop out on a drop curve, glide to a landing point and later fly to the
 * player. Subclasses call ProcessMotions each frame for the sprite's height and collider enabling,
 * and ProcessLaunch and ProcessMagnetize each physics step to move the root. LaunchProjectile
 * starts the glide and MagnetizeCollectible cancels it and starts the pursuit. ResetCollectable
 * clears timers and flags so a deactivated object can be reused. Subclasses override the
 * value-related methods.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public AnimationCurve dropLaunchYPosition;
    public AnimationCurve hoverYPosition;
    public AnimationCurve magnetizeVelocity;
    public Transform spriteTransform;
    public SoundEffectsManager soundEffectsManager;
    public GameObject combiningColleactableCollider; 

    public CollectableType collectableType;

    protected Vector2 dropDestination;
    protected Transform characterTransform;

   public bool isLaunched = false;
   public bool isMagnetized = false;
    protected Vector2 refVelocity = Vector2.zero;

    protected float launchElapsedTime = 0;
    protected float magnetizeElapsedTime = 0;
    protected float hoverElapsedTime = 0;

    protected bool isLaunchMotionFinished = false;

    protected bool isMotionActive;

    protected int originalValue;
    protected bool valueAlreadyIncreasedByTransmutation = false;

    /// <summary>
    /// Only stores the target and raises the flag; the movement itself happens in ProcessLaunch.
    /// </summary>
    public void LaunchProjectile(Vector2 positionToGo)
    {
        dropDestination = positionToGo;
        isLaunched = true;
    }

    public void ToggleMotions(bool isActive)
    {
        isMotionActive = isActive;
    }

    /// <summary>
    /// The drop curve moves only the child sprite, so the root and its collider stay put while the
    /// pickup appears to bounce. After one second the collider is enabled so it can be picked up,
    /// and the combining collider is turned off so it stops absorbing neighbours.
    /// </summary>
    protected void ProcessMotions()
    {
        if (!isLaunchMotionFinished)
        {
            launchElapsedTime += Time.deltaTime;
            spriteTransform.localPosition = new Vector3(0, dropLaunchYPosition.Evaluate(launchElapsedTime), 0);

            if (launchElapsedTime > 1f)
            {
                if(combiningColleactableCollider != null)
                {
                    combiningColleactableCollider.SetActive(false);
                }
                GetComponent<Collider2D>().enabled = true;
                isLaunchMotionFinished = true;
            }
        }
    }

    protected virtual void ProcessLaunch()
    {
        if (isLaunched)
        {
            // SmoothDamp uses a 0.3 second smoothing time, and refVelocity carries the velocity
            // from one call to the next. The glide ends once the pickup is within 0.1 units of the
            // target.
            transform.position = Vector2.SmoothDamp(transform.position, dropDestination, ref refVelocity, 0.3f);

            if (Vector2.Distance(transform.position, dropDestination) < 0.1f)
            {
                isLaunched = false;
            }
        }
    }

    protected virtual void ProcessMagnetize()
    {
        if (isMagnetized)
        {
            // Aims 0.16 units above the character's pivot. Speed is the curve's value at the time
            // since magnetizing began, so the curve decides how the pickup accelerates.
            Vector2 newPlayerPosition = characterTransform.position + new Vector3(0, 0.16f, 0);
            transform.position = Vector2.MoveTowards(transform.position, newPlayerPosition, magnetizeVelocity.Evaluate(magnetizeElapsedTime) * Time.deltaTime);
            magnetizeElapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Repeated calls are ignored. The first call also cancels any glide so that the two movements
    /// do not fight over the position.
    /// </summary>
    public virtual void MagnetizeCollectible(Transform _characterTransform)
    {
        if (isMagnetized)
            return;

        if(combiningColleactableCollider != null)
        {
            combiningColleactableCollider.SetActive(false);
        }
        isLaunched = false;
        characterTransform = _characterTransform;
        isMagnetized = true;
    }

    /// <summary>
    /// Returns true until the one-second launch motion has finished.
    /// </summary>
    public bool IsNewCollectable()
    {
        if (isLaunchMotionFinished)
            return false;
        else
            return true;
    }
    
    /// <summary>
    /// Clears timers and flags so a reused object starts its launch motion again; isLaunched and
    /// the glide velocity are not touched here.
    /// </summary>
    public virtual void ResetCollectable()
    {
        launchElapsedTime = 0;
        isLaunchMotionFinished = false;
        isMagnetized = false;
        magnetizeElapsedTime = 0;
        valueAlreadyIncreasedByTransmutation = false;
    }
    
    public void DeactivateCollectable()
    {
        ResetCollectable();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Empty in the base class; each subclass decides how a transmutation changes its value.
    /// </summary>
    public virtual void ApplyTransmutation(int newAmount)
    {
    }

    public bool IsValueAlreadyIncreasedByTransmutation()
    {
        return valueAlreadyIncreasedByTransmutation;
    }
}
