/*
 * Shows a circle that shrinks at the crosshair or on a target while a skill charges. Each time it
 * reaches zero over chargeDuration, a charge is counted and reported to the player character.
 * After the last charge the circle hides and, if releaseWhenChargeIsComplete is set, the skill
 * fires. Nothing updates until a DefineChargingParameters overload has been called.
 */
using UnityEngine;

public class ChargingIndicator : MonoBehaviour
{
    public Transform circleIndicator;
    public bool releaseWhenChargeIsComplete;
    public bool followsCrosshair;

    protected Transform target;
    protected float chargeDuration;
    protected float elapsedTime = 0f;
    protected int chargesAmount;
    protected int currentCharge;
    protected float initialScale;
    protected bool skillAlreadyPerfomed;

    protected Character currentCharacter;
    protected bool isInitialized;

    void Start()
    {

    }

    public void DefineChargingParameters(int _chargesAmount, float _chargeDuration)
    {
        // The z scale is never changed by the shrinking, so it serves as the full size to restore
        // after each charge.
        initialScale = circleIndicator.localScale.z;
        currentCharacter = StageManager.instance.player;
        chargesAmount = _chargesAmount;
        chargeDuration = _chargeDuration;
        isInitialized = true;
    }

    /// <summary>
    /// Supplies the target followed when followsCrosshair is false; the other overload leaves
    /// target unset.
    /// </summary>
    public void DefineChargingParameters(int _chargesAmount, float _chargeDuration, Transform _target)
    {
        initialScale = circleIndicator.localScale.z;
        currentCharacter = StageManager.instance.player;
        chargesAmount = _chargesAmount;
        chargeDuration = _chargeDuration;
        target = _target;
        isInitialized = true;
    }

    private void Update()
    {
        if (isInitialized)
        {
            if (followsCrosshair)
            {
                circleIndicator.transform.position = currentCharacter.GetCrosshairPosition();
            }
            else
            {
                circleIndicator.transform.position = target.transform.position;
            }

            if (currentCharge < chargesAmount)
            {
                elapsedTime += Time.deltaTime;
                // For example, with initialScale 1 and chargeDuration 2, the circle is at 0.5
                // after 1 second.
                float newScale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(newScale, newScale, circleIndicator.localScale.z);

                if (elapsedTime > chargeDuration)
                {
                    // Any time past chargeDuration is dropped rather than carried into the next
                    // charge.
                    elapsedTime = 0;
                    currentCharge++;
                    currentCharacter.UpdateSkillCharge(currentCharge);

                    if (currentCharge == chargesAmount)
                    {
                        circleIndicator.gameObject.SetActive(false);

                        if (releaseWhenChargeIsComplete)
                        {
                            PerformSkill();
                        }

                    }
                    else
                    {
                        // Between charges the circle returns to full size for the next one.
                        circleIndicator.localScale = new Vector3(initialScale, initialScale, circleIndicator.localScale.z);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Can be called before all charges finish; the character is notified whatever currentCharge
    /// is.
    /// </summary>
    public void ReleaseCharge()
    {
        PerformSkill();
    }

    protected virtual void PerformSkill()
    {
        // Automatic and manual release can both reach here; only the first call notifies the
        // character.
        if (skillAlreadyPerfomed) { return; }
        currentCharacter.ReleasedSkillCharge();
        skillAlreadyPerfomed = true;
    }
}
