/*
 * Times spawning rounds for every child spawner. While the manager is active, Update adds to two
 * timers. The first spawnDelay expiry only arms an extra initial wait. The end of that wait
 * triggers the first real round, and after that each spawnDelay expiry triggers another. A
 * separate timer unlocks aggressive events after agressiveInitialSpawnDelay, and area boss mode
 * limits spawners to healing events. The remaining methods pass calls to destroy events or scale
 * spawn weights on to each spawner.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldEventManager : MonoBehaviour
{
    /// <summary>
    /// Awake appends every child spawner, adding to any set in the inspector.
    /// </summary>
    public List<FieldEventSpawner> fieldEventSpawners = new List<FieldEventSpawner>();
    public float spawnDelay;
    public bool isActive;
    private float elapsedTime;
    private float agressiveSpawnElapsedTime;
    private bool isInitialSpawn = true;
    private bool isWaitingForInitialSpawnDelay;
    /// <summary>
    /// Extra wait after the first spawnDelay expiry. With spawnDelay 5, the first round comes at
    /// about 15 s of active time, then one comes every 5 s.
    /// </summary>
    private float initialSpawnDelay = 10.0f;
    private float agressiveInitialSpawnDelay = 10.0f;
    /// <summary>
    /// Turns true once and is never turned back off.
    /// </summary>
    private bool canStartAgressiveSpawn;
    /// <summary>
    /// Nothing here clears it once it is set.
    /// </summary>
    private bool isAreaBossSpawned;

    private void Awake()
    {
        FieldEventSpawner[] spawners = GetComponentsInChildren<FieldEventSpawner>();

        for (int i = 0; i < spawners.Length; i++)
        {
            fieldEventSpawners.Add(spawners[i]);
        }
    }

    public void SetAgressiveInitialSpawnDelay(float amount)
    {
        agressiveInitialSpawnDelay = amount;
    }

    public void ToggleActivation(bool _isActive)
    {
        isActive = _isActive;
    }

    public void ActivateAreaBossMode()
    {
        isAreaBossSpawned = true;
    }

    private void Update()
    {
        // Timers advance only while active, so switching the manager off pauses them without
        // resetting them.
        if (isActive)
        {
            if (!canStartAgressiveSpawn)
            {
                agressiveSpawnElapsedTime += Time.deltaTime;

                if (agressiveSpawnElapsedTime > agressiveInitialSpawnDelay)
                {
                    canStartAgressiveSpawn = true;
                }
            }

            if (isWaitingForInitialSpawnDelay)
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime > initialSpawnDelay)
                {
                    isWaitingForInitialSpawnDelay = false;
                    // isInitialSpawn is already false at this point, so this call does spawn.
                    SpawnFieldEvents();
                    elapsedTime = 0f;
                }
            }
            else
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime > spawnDelay)
                {
                    // On the very first expiry this call spawns nothing; it only switches Update
                    // into the initial-wait branch.
                    SpawnFieldEvents();
                    elapsedTime = 0.0f;
                }
            }
        }
    }

    public virtual void SpawnFieldEvents()
    {
        if (isInitialSpawn)
        {
            isInitialSpawn = false;
            isWaitingForInitialSpawnDelay = true;
        }
        else
        {
            for (int i = 0; i < fieldEventSpawners.Count; i++)
            {
                // Each spawner decides from these two flags and its own state whether it actually
                // spawns.
                fieldEventSpawners[i].SpawnFieldEvent(isAreaBossSpawned, canStartAgressiveSpawn);
            }
        }
    }

    public void DestroyAllEvents()
    {
        for (int i = 0; i < fieldEventSpawners.Count; i++)
        {
            fieldEventSpawners[i].DestroyEvent();
        }
    }

    /// <summary>
    /// Forwards the fraction to every spawner, which decides how each weight changes.
    /// </summary>
    public void IncreaseFieldMaterialsSpawnChance(float percentageAmount)
    {
        for (int i = 0; i < fieldEventSpawners.Count; i++)
        {
            fieldEventSpawners[i].IncreaseFieldMaterialsSpawnChance(percentageAmount);
        }
    }

    public void DecreaseFieldMaterialsSpawnChance(float percentageAmount)
    {
        for (int i = 0; i < fieldEventSpawners.Count; i++)
        {
            fieldEventSpawners[i].DecreaseFieldMaterialsSpawnChance(percentageAmount);
        }
    }

    public void IncreaseSpecificFieldMaterialsSpawnChance(FieldEventType fieldEventType, float percentageAmount)
    {
        for (int i = 0; i < fieldEventSpawners.Count; i++)
        {
            fieldEventSpawners[i].IncreaseSpecificFieldMaterialsSpawnChance(fieldEventType, percentageAmount);
        }
    }

    public void DecreaseSpecificFieldMaterialsSpawnChance(FieldEventType fieldEventType, float percentageAmount)
    {
        for (int i = 0; i < fieldEventSpawners.Count; i++)
        {
            fieldEventSpawners[i].DecreaseSpecificFieldMaterialsSpawnChance(fieldEventType, percentageAmount);
        }
    }
}
