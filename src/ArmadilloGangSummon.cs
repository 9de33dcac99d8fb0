/*
 * Moves a summoned object in a straight line toward the aimed point and plays its vanish animation
 * once its lifetime runs out. Call SetAttributes right after spawning. It passes the damage stats
 * to every child damage collider, points directionIndicator at the gamepad crosshair or the mouse,
 * and mirrors the object when aiming left. FixedUpdate then moves along that indicator's facing,
 * and Update counts time until duration is exceeded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ArmadilloGangSummon : MonoBehaviour
{
    //Time before the summon vanishes
    public float duration;
    public Transform directionIndicator;
    public Animator animator;

    public float movingSpeed = 3f;
    public List<SkillDamageCollider> skillDamageColliders = new List<SkillDamageCollider>();

    float elapsedTime;
    /// <summary>
    /// Set once so that "Vanish" is played a single time; after that the timer stops advancing.
    /// </summary>
    bool isVanishing;

    private void Update()
    {
        if(!isVanishing)
        {
            elapsedTime += Time.deltaTime;

            if(elapsedTime > duration)
            {
                isVanishing = true;
                animator.Play("Vanish");
            }
        }
    }

    public void SetAttributes(int damage, float knockback, float critChance, bool shouldRotate)
    {
        Vector3 targetPosition;
        Vector3 direction;

        for (int i = 0; i < skillDamageColliders.Count; i++)
        {
            skillDamageColliders[i].SetAttributes(damage, knockback, critChance, shouldRotate);
        }

        //Aims at the crosshair or the mouse position
        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            targetPosition = StageManager.instance.GetCrosshairPosition();
        }
        else
        {
            targetPosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }

        direction = (targetPosition - transform.position).normalized;
        // Atan2 returns radians and 180/PI converts them to degrees, so aiming straight up,
        // direction (0,1), gives a z rotation of 90.
        directionIndicator.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);

        if (direction.x < 0)
        {
            // Negates the current x scale rather than setting -1, so it must run only once per
            // spawn or the flips cancel out.
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }

    private void FixedUpdate()
    {
        // Moves along the indicator's right axis at movingSpeed units per second of physics time.
        transform.position += directionIndicator.transform.right * movingSpeed * Time.fixedDeltaTime;
    }
}
