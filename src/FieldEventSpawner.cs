/*
 * Places one field event at its own position, chosen by weighted random from fieldEvents. A round
 * does nothing while the point is on screen or while an event from this spawner is still alive.
 * That event frees the slot by calling MakeSpawnerAvailable when it dies or disappears. Area boss
 * mode allows only healing events, and aggressive events need the manager's permission. Each
 * spawned event gets a blessing matching its type. The weight methods edit spawnChance entries in
 * place, and some of them clamp at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldEventSpawner : MonoBehaviour
{
    public List<FieldEventSpawnInfo> fieldEvents = new List<FieldEventSpawnInfo>();
    /// <summary>
    /// False from a spawn until the event frees the spawner, which blocks further spawns.
    /// </summary>
    public bool isAvailable = true;
    /// <summary>
    /// Updated only while available, so it keeps its last value while an event is alive.
    /// </summary>
    public bool isInsideScreen;
    /// <summary>
    /// Used by DestroyEvent and cleared when the event frees the spawner.
    /// </summary>
    private FieldEvent currentEvent;
    private Camera mainCamera;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    public virtual void SpawnFieldEvent(bool isAreaBossSpawned, bool canSpawnAgressive)
    {
        CheckOffScreenStatus();

        if (isInsideScreen || !isAvailable)
        {
            return;
        }

        float totalWeight = 0.0f;
        int spawnObjectIndex = 0;

        for (int i = 0; i < fieldEvents.Count; i++)
        {
            totalWeight += fieldEvents[i].spawnChance;
        }

        // Weighted pick example: with weights 1 and 3 the total is 4. A point of 2.5 is not under
        // 1 but is under 4, so index 1 is chosen. A point equal to the total matches nothing and
        // leaves index 0. All-zero weights also give index 0, so the list needs at least one
        // entry.
        float randomPoint = Random.Range(0, totalWeight);
        float currentWeight = 0.0f;

        for (int i = 0; i < fieldEvents.Count; i++)
        {
            currentWeight += fieldEvents[i].spawnChance;

            if (randomPoint < currentWeight)
            {
                spawnObjectIndex = i;
                break;
            }
        }

        // An entry without a prefab spawns nothing this round and leaves the spawner available.
        if (fieldEvents[spawnObjectIndex].fieldEventPrefab == null)
        {
            return;
        }

        // In area boss mode a non-healing pick skips the round and the spawner stays available.
        if (isAreaBossSpawned)
        {
            if (fieldEvents[spawnObjectIndex].fieldEventPrefab.GetComponent<FieldEvent>().fieldEventType == FieldEventType.Healing)
            {
                FieldEvent healingEvent = Instantiate(fieldEvents[spawnObjectIndex].fieldEventPrefab, transform.position, Quaternion.identity).GetComponent<FieldEvent>();
                // The event is parented to the spawner's parent, so it is not a child of this
                // spawner.
                healingEvent.transform.parent = transform.parent;
                healingEvent.InitializeFieldEvent(this);
                currentEvent = healingEvent;
                isAvailable = false;
                BlessingSystemManager.instance.ApplyBlessingToHealingFieldMaterialDrop(healingEvent);
            }
        }
        else
        {
            if (canSpawnAgressive)
            {
                FieldEvent spawnedEvent = Instantiate(fieldEvents[spawnObjectIndex].fieldEventPrefab, transform.position, Quaternion.identity).GetComponent<FieldEvent>();
                spawnedEvent.transform.parent = transform.parent;
                spawnedEvent.InitializeFieldEvent(this);
                currentEvent = spawnedEvent;
                // The spawner is marked busy before blessings are applied. A type not listed in
                // the switch is still spawned but gets no blessing.
                isAvailable = false;

                switch (spawnedEvent.fieldEventType)
                {
                    case FieldEventType.Passive:
                        BlessingSystemManager.instance.ApplyBlessingToPassiveFieldMaterialDrop(spawnedEvent);
                        break;
                    case FieldEventType.Aggresive:
                        BlessingSystemManager.instance.ApplyBlessingToAggressiveFieldMaterialDrop(spawnedEvent);
                        BlessingSystemManager.instance.ApplyBlessingToAggressiveFieldMaterialHealth(spawnedEvent);
                        break;
                    case FieldEventType.Healing:
                        BlessingSystemManager.instance.ApplyBlessingToHealingFieldMaterialDrop(spawnedEvent);
                        break;
                    default:
                        return;
                }
            }
            else
            {
                // Until aggressive spawns are unlocked, an aggressive pick skips the round.
                if (fieldEvents[spawnObjectIndex].fieldEventPrefab.GetComponent<FieldEvent>().fieldEventType != FieldEventType.Aggresive)
                {
                    FieldEvent peacefulEvent = Instantiate(fieldEvents[spawnObjectIndex].fieldEventPrefab, transform.position, Quaternion.identity).GetComponent<FieldEvent>();
                    peacefulEvent.transform.parent = transform.parent;
                    peacefulEvent.InitializeFieldEvent(this);
                    currentEvent = peacefulEvent;
                    isAvailable = false;

                    switch (peacefulEvent.fieldEventType)
                    {
                        case FieldEventType.Passive:
                            BlessingSystemManager.instance.ApplyBlessingToPassiveFieldMaterialDrop(peacefulEvent);
                            break;
                        case FieldEventType.Healing:
                            BlessingSystemManager.instance.ApplyBlessingToHealingFieldMaterialDrop(peacefulEvent);
                            break;
                    }
                }
            }
        }
    }

    public void MakeSpawnerAvailable()
    {
        isAvailable = true;
        currentEvent = null;
    }

    protected virtual void CheckOffScreenStatus()
    {
        if (!isAvailable)
        {
            return;
        }

        // Points exactly on a screen edge count as off screen.
        Vector3 screenPosition = mainCamera.WorldToScreenPoint(transform.position);

        if (screenPosition.x <= 0 || screenPosition.x >= Screen.width || screenPosition.y <= 0 || screenPosition.y >= Screen.height)
        {
            isInsideScreen = false;
        }
        else
        {
            isInsideScreen = true;
        }
    }

    public void DestroyEvent()
    {
        // Disappear calls back through NotifySpawner, which resets isAvailable and currentEvent.
        if (currentEvent != null)
        {
            currentEvent.Disappear();
        }
    }

    public void IncreaseFieldMaterialsSpawnChance(float percentageAmount)
    {
        // Shrinks the first entry's weight by the fraction, so every other entry becomes
        // relatively more likely. Weight 10 with 0.2 becomes 8.
        FieldEventSpawnInfo spawnInfo = fieldEvents[0];
        spawnInfo.spawnChance -= spawnInfo.spawnChance * percentageAmount;
        // The entry is copied out, changed and written back, so the change holds even if the entry
        // is a value type.
        fieldEvents[0] = spawnInfo;
    }

    public void IncreaseFieldMaterialsSpawnChance(int fieldEventIndex, float amount)
    {
        FieldEventSpawnInfo spawnInfo = fieldEvents[fieldEventIndex];
        spawnInfo.spawnChance += amount;
        fieldEvents[fieldEventIndex] = spawnInfo;
    }

    public void DecreaseFieldMaterialsSpawnChance(float percentageAmount)
    {
        FieldEventSpawnInfo spawnInfo = fieldEvents[0];
        // Grows the first entry's weight by the fraction. Weight 10 with 0.2 becomes 12.
        spawnInfo.spawnChance += spawnInfo.spawnChance * percentageAmount;
        fieldEvents[0] = spawnInfo;
    }

    public void DecreaseFieldMaterialsSpawnChance(int fieldEventIndex, float amount)
    {
        FieldEventSpawnInfo spawnInfo = fieldEvents[fieldEventIndex];
        spawnInfo.spawnChance -= amount;
        // Clamps at zero so this subtraction never leaves a negative weight in the pick total.
        if (spawnInfo.spawnChance < 0)
        {
            spawnInfo.spawnChance = 0.0f;
        }
        fieldEvents[fieldEventIndex] = spawnInfo;
    }

    public void IncreaseSpecificFieldMaterialsSpawnChance(FieldEventType fieldEventType, float percentageAmount)
    {
        for (int i = 0; i < fieldEvents.Count; i++)
        {
            if (fieldEvents[i].fieldEventPrefab != null)
            {
                if (fieldEvents[i].fieldEventPrefab.GetComponent<FieldEvent>().fieldEventType == fieldEventType)
                {
                    FieldEventSpawnInfo fieldEventSpawnInfo = fieldEvents[i];
                    // Only entries whose prefab's FieldEvent has the given type change, and
                    // entries without a prefab are skipped. A fraction of 0.5 turns weight 4 into
                    // 6.
                    fieldEventSpawnInfo.spawnChance += fieldEventSpawnInfo.spawnChance * percentageAmount;
                    fieldEvents[i] = fieldEventSpawnInfo;
                }
            }
        }
    }

    public void DecreaseSpecificFieldMaterialsSpawnChance(FieldEventType fieldEventType, float percentageAmount)
    {
        for (int i = 0; i < fieldEvents.Count; i++)
        {
            if (fieldEvents[i].fieldEventPrefab != null)
            {
                if (fieldEvents[i].fieldEventPrefab.GetComponent<FieldEvent>().fieldEventType == fieldEventType)
                {
                    FieldEventSpawnInfo fieldEventSpawnInfo = fieldEvents[i];
                    fieldEventSpawnInfo.spawnChance -= fieldEventSpawnInfo.spawnChance * percentageAmount;

                    // Reached only when the fraction exceeds 1. For example, 1.5 on weight 4 gives
                    // -2, which is clamped to 0.
                    if (fieldEventSpawnInfo.spawnChance < 0)
                    {
                        fieldEventSpawnInfo.spawnChance = 0.0f;
                    }
                    fieldEvents[i] = fieldEventSpawnInfo;
                }
            }
        }
    }
}
