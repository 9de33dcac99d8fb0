/*
 * A projectile wave that slides along its local right axis every physics step and destroys itself
 * once timeToDisappear seconds have passed.
 */
using UnityEngine;

public class AxeCuttingWave : MonoBehaviour
{
    public AxeDamageCollider damageCollider;
    public float movingSpeed;
    public float timeToDisappear;
    private float elapsedTime;

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer and the movement
        // advance by the same amount.
        elapsedTime += Time.deltaTime;
        transform.position += transform.right * movingSpeed * Time.fixedDeltaTime;
        if(elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    public void DefineParameters(int damage, float critChance, GameObject hitEffect)
    {
        damageCollider.SetAttributes(damage, 0, critChance, hitEffect, true);
        damageCollider.DefineTreeCutParameters(3);
    }
}
