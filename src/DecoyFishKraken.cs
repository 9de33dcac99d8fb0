/*
 * A summoned kraken. Once SpawnTentacles runs, it places one damaging tentacle per spawn point, up
 * to tentacleAmount, and keeps them for duration seconds. After that it sends every tentacle away
 * and plays its own Leave animation. DefineParameters must run first, since it supplies the damage
 * and crit chance given to the body collider and to each tentacle.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecoyFishKraken : MonoBehaviour
{
    public GameObject tentaclePrefab;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    public List<Transform> tentacleSpawnPoints = new List<Transform>();

    private List<DecoyFishKrakenTentacle> tentacles = new List<DecoyFishKrakenTentacle>();

    // TIMERS
    private float elapsedTime;
    private float duration;

    private int damage;
    private float critChance;

    private int tentacleAmount;

    private bool hasSpawnedTentacles;
    private bool isVanishing;

    public void DefineParameters(int _damage, float _critChance, int _tentacleAmount, float _duration)
    {
        this.damage = _damage;
        this.critChance = _critChance;
        this.tentacleAmount = _tentacleAmount;
        duration = _duration;
        skillDamageCollider.SetAttributes(_damage, 0f, _critChance, true);


    }

    private void Update()
    {
        // The lifetime only counts after the tentacles exist, and isVanishing makes the teardown
        // happen once.
        if (hasSpawnedTentacles && !isVanishing)
        {
            elapsedTime += Time.deltaTime;


            if (elapsedTime > duration)
            {
                isVanishing = true;
                for (int i=0; i<tentacles.Count; i++)
                {
                    tentacles[i].DestroyTentacle();
                }
                animator.Play("Leave");
            }
        }
    }

    void SpawnTentacles()
    {
        // tentacleSpawnPoints needs at least tentacleAmount entries, and spawn point i holds
        // tentacle i.
        for (int i = 0; i < tentacleAmount; i++)
        {
            DecoyFishKrakenTentacle tentacle = Instantiate(tentaclePrefab, tentacleSpawnPoints[i].position, Quaternion.identity).GetComponent<DecoyFishKrakenTentacle>();
            tentacle.DefineParameters(damage, critChance);
            tentacles.Add(tentacle);
        }
        hasSpawnedTentacles = true;
    }
}
