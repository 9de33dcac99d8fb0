/*
 * Base for spawned field events. It records the spawner that created the event and frees that
 * spawner again when the event dies or is removed. ProcessDeath plays a pooled death effect, drops
 * items and destroys the object. Disappear removes the event without drops, using a plainly
 * instantiated effect.
 */
using UnityEngine;

public class FieldEvent : Enemy
{
    /// <summary>
    /// Stays null when no spawner set it, and NotifySpawner then does nothing.
    /// </summary>
    protected FieldEventSpawner mySpawner;

    public FieldEventType fieldEventType;

    public void InitializeFieldEvent(FieldEventSpawner spawner)
    {
        mySpawner = spawner;
    }

    protected void NotifySpawner()
    {
        if (mySpawner != null)
        {
            mySpawner.MakeSpawnerAvailable();
        }
    }

    public override void ProcessDeath()
    {
        CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

        if (deathEffect != null)
        {
            // The same isFieldMaterial flag is passed when taking an effect from the pool and when
            // adding a new one.
            GameObject deathEffectObject = HitEffectPooler.instance.GetDeathEffectFromPool(dropSystem.isFieldMaterial);

            if (deathEffectObject == null)
            {
                deathEffectObject =
                    Instantiate(deathEffect, transform.position, Quaternion.identity);
                HitEffectPooler.instance.AddDeathEffectToPool(deathEffectObject, dropSystem.isFieldMaterial);
            }
            else
            {
                deathEffectObject.transform.position = transform.position;
            }

            deathEffectObject.SetActive(true);
        }

        statusEffectManager.ReactToEnemyDeath();

        dropSystem.DropItems(true);

        NotifySpawner();

        Destroy(gameObject);
    }

    /// <summary>
    /// Clears an event rather than killing it, so there are no drops and no pooled effect.
    /// </summary>
    public void Disappear()
    {
        if (deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, Quaternion.identity);
        }

        statusEffectManager.ReactToEnemyDeath();

        NotifySpawner();

        Destroy(gameObject);
    }
}
