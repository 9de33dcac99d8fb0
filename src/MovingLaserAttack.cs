/*
 * Laser attack that moves at a fixed speed in the direction set by DefineMovingParameter, applied
 * as rigidbody velocity on every physics step. When its duration runs out it stops, ends any
 * looping sound, plays the Stop animation and sets finished, which halts further movement.
 */
using UnityEngine;

public class MovingLaserAttack : AttackWithDuration
{
    public Rigidbody2D rigidBody;
    public Transform directionIndicator;

    float speed;

    // ================================================== LASER PARAMETERS
    #region LASER PARAMETERS

    public void DefineMovingParameter(float _speed, Vector2 direction)
    {
        speed = _speed;
        // The direction is stored as the indicator's z rotation in degrees, and Move reads it back
        // through the indicator's right vector.
        directionIndicator.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
    }

    #endregion

    // ================================================== MONOBEHAVIOR
    #region MONOBEHAVIOUR

    void Update()
    {
        if (!finished)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > duration)
            {
                if (hasLoopSound)
                    soundEffectsManager.StopLoopingSoundWithEndParameter();

                rigidBody.velocity = Vector2.zero;
                animator.Play("Stop");
                this.finished = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (!finished)
        {
            Move();
        }
    }

    #endregion

    // ================================================== MOVEMENT
    #region MOVEMENT

    protected void Move()
    {
        if (directionIndicator != null)
            rigidBody.velocity = speed * directionIndicator.right;
        else
            rigidBody.velocity = speed * transform.right;
    }

    #endregion
}
