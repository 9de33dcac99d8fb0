/*
 * Pools four kinds of reusable effect objects (damage pop-ups, hit effects, ordinary death effects
 * and field-event death effects), each in its own list and parented under its own holder object.
 * Callers hand objects in through the Add methods. The Get methods later return the first stored
 * object that is inactive in the hierarchy, or null when there is none. Nothing marks a returned
 * object as taken, so the caller must activate it before asking again, or the same object comes
 * back. Awake must run before any Add call so that reparenting reaches the holders.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitEffectPooler : MonoBehaviour
{
    List<GameObject> damagePopUpPool = new List<GameObject>();
    /// <summary>
    /// Serialized, so this list can arrive already filled from the Inspector; such entries never
    /// pass through AddHitEffectToPool, so they are not moved under the holder.
    /// </summary>
    [SerializeField] List<GameObject> hitEffectPool = new List<GameObject>();
    List<GameObject> deathEffectPool = new List<GameObject>();
    List<GameObject> fieldEventDeathEffectPool = new List<GameObject>();

    /// <summary>
    /// Set only by the first Awake; a later instance leaves it pointing at the first one and
    /// creates no holders of its own.
    /// </summary>
    public static HitEffectPooler instance;
    
    Transform hitEffectHolder;
    Transform damagePopUpHolder;
    Transform deathEffectHolder;
    Transform fieldEventDeathEffectHolder;
    public void Awake()
    {
        if (instance == null) { 
            instance = this;
            hitEffectHolder = new GameObject("Hit Effect Holder").transform;
            damagePopUpHolder = new GameObject("Damage Numbers Holder").transform;
            deathEffectHolder = new GameObject("Death Effect Holder").transform;
            fieldEventDeathEffectHolder = new GameObject("Field Event Death Effect Holder").transform;
        }
    }
    /// <summary>
    /// isFieldEvent defaults to true here and in GetDeathEffectFromPool, so an object is only found
    /// again when both calls pass the same flag.
    /// </summary>
    public void AddDeathEffectToPool(GameObject effect, bool isFieldEvent = true)
    {
        if (isFieldEvent)
        {
            fieldEventDeathEffectPool.Add(effect);
            effect.transform.parent = fieldEventDeathEffectHolder;
        }
        else
        {
            deathEffectPool.Add(effect);
            effect.transform.parent = deathEffectHolder;
        }
    }
    
    public GameObject GetDeathEffectFromPool(bool isFieldEvent = true)
    {
        if (isFieldEvent)
        {
            if (fieldEventDeathEffectPool.Count > 0)
            {
                for (int i = 0; i < fieldEventDeathEffectPool.Count; i++)
                {
                    if (fieldEventDeathEffectPool[i] != null)
                    {
                        if (!fieldEventDeathEffectPool[i].activeInHierarchy)
                        {
                            return fieldEventDeathEffectPool[i];
                        }
                    }
                }

                return null;
            }

            return null;
        }

        if (deathEffectPool.Count > 0)
        {
            for (int i = 0; i < deathEffectPool.Count; i++)
            {
                if (deathEffectPool[i] != null)
                {
                    if (!deathEffectPool[i].activeInHierarchy)
                    {
                        return deathEffectPool[i];
                    }
                }
            }

            return null;
        }

        return null;
    }
    
    public void AddHitEffectToPool(GameObject effect)
    {
        hitEffectPool.Add(effect);
        effect.transform.parent = hitEffectHolder;
    }
    
    public GameObject GetHitEffectFromPool()
    {
        if (hitEffectPool.Count > 0)
        {
            for (int i = 0; i < hitEffectPool.Count; i++)
            {
                if (hitEffectPool[i] != null)
                {
                    if (!hitEffectPool[i].activeInHierarchy)
                    {
                        return hitEffectPool[i];
                    }
                }
            }

            return null;
        }

        return null;
    }

    public void AddDamagePopUpToPool(GameObject damageNumber)
    {
        damagePopUpPool.Add(damageNumber);
        damageNumber.transform.parent = damagePopUpHolder;
    }

    public DamagePopUp GetDamagePopUpFromPool()
    {
        if (damagePopUpPool.Count > 0)
        {
            for (int i = 0; i < damagePopUpPool.Count; i++)
            {
                // Entries are read without a null check, so every stored pop-up must still exist;
                // a found object with no DamagePopUp component yields null.
                if (!damagePopUpPool[i].activeInHierarchy)
                {
                    return damagePopUpPool[i].GetComponent<DamagePopUp>();
                }
            }

            return null;
        }

        return null;

    }

}
