/*
 * Drives a directional water-pillar attack. DefineParameters stores the stats, aims the
 * spawn-point holder along the given direction and starts the SpawnWaterPillars coroutine. That
 * coroutine fires rows of pillars one delay apart and ends by playing the Vanish animation. Each
 * pillar is its own instance of waterPillarPrefab, set up by SpawnWaterPillar from the damage,
 * crit chance and size multiplier saved here, so DefineParameters must run before any pillar
 * spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DowsingLogAttack : MonoBehaviour
{
    public GameObject waterPillarPrefab;

    /// <summary>
    /// The spawn points are children of this holder, so rotating it in DefineParameters turns every
    /// row's layout toward the attack direction.
    /// </summary>
    public Transform waterPillarSpawnPointsHolder;
    public Transform firstRowWaterPillarSpawnPoint;
    public List<Transform> secondRowWaterPillarSpawnPoints = new List<Transform>();
    public List<Transform> thirdRowWaterPillarSpawnPoints = new List<Transform>();

    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private int amountOfWaterRows;
    private float elapsedTime;
    private float delayBetweenRows;
    private bool callAllPillarsAtTheEnd;
    private float waterPillarSizeMultiplier;

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, int _amounfOfWaterRows, float _delayBetweenRows, bool _callAllPillarsAtTheEnd, float _waterPillarSizeMultiplier)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        callAllPillarsAtTheEnd = _callAllPillarsAtTheEnd;
        amountOfWaterRows = _amounfOfWaterRows;
        delayBetweenRows = _delayBetweenRows;
        callAllPillarsAtTheEnd = _callAllPillarsAtTheEnd;
        waterPillarSizeMultiplier = _waterPillarSizeMultiplier;

        skillDamageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, damageEffect, true);
        // Atan2 returns radians, which are converted to degrees for the z rotation; a direction of
        // (0,1) gives 90.
        waterPillarSpawnPointsHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * (180 / Mathf.PI));
        StartCoroutine(SpawnWaterPillars());
    }

    /// <summary>
    /// With 3 rows, a 0.5 s delay and the finale on, row 1 fires at 0.5 s, row 2 at 1.0 s, row 3 at
    /// 1.5 s and every point again at 2.0 s, followed by Vanish. A row count of 1 or less still
    /// fires the first row.
    /// </summary>
    private IEnumerator SpawnWaterPillars()
    {
        yield return new WaitForSeconds(delayBetweenRows);

        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/WaterPillar_1");
        SpawnWaterPillar(firstRowWaterPillarSpawnPoint);

        if (amountOfWaterRows > 1)
        {
            yield return new WaitForSeconds(delayBetweenRows);

            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/WaterPillar_2");
            for (int i = 0; i < secondRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnWaterPillar(secondRowWaterPillarSpawnPoints[i]);
            }
        }
        if (amountOfWaterRows > 2)
        {
            yield return new WaitForSeconds(delayBetweenRows);

            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/WaterPillar_3");
            for (int i = 0; i < thirdRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnWaterPillar(thirdRowWaterPillarSpawnPoints[i]);
            }
        }
        // The finale uses every spawn point whatever amountOfWaterRows is, so it can place pillars
        // on rows that were skipped.
        if (callAllPillarsAtTheEnd)
        {
            yield return new WaitForSeconds(delayBetweenRows);

            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/WaterPillar_Big");
            SpawnWaterPillar(firstRowWaterPillarSpawnPoint);
            for (int i = 0; i < secondRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnWaterPillar(secondRowWaterPillarSpawnPoints[i]);
            }
            for (int i = 0; i < thirdRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnWaterPillar(thirdRowWaterPillarSpawnPoints[i]);
            }
        }

        animator.Play("Vanish");
    }

    private void SpawnWaterPillar(Transform spawnPoint)
    {
        // Pillars are not parented to the holder and use identity rotation; only their positions
        // follow the rotated spawn points.
        GameObject newPillar = Instantiate(waterPillarPrefab, spawnPoint.position, Quaternion.identity);
        WaterPillar waterPillarScript = newPillar.GetComponent<WaterPillar>();
        // Each pillar gets knockback 0, while the collider on this object was given
        // skillKnockback.
        waterPillarScript.DefineParameters(skillDamage, 0, critChance, damageEffect);
        // This multiplies the prefab's own scale, so a multiplier of 1.5 on a unit-scale prefab
        // gives 1.5.
        waterPillarScript.transform.localScale = waterPillarScript.transform.localScale * waterPillarSizeMultiplier;
    }
}
