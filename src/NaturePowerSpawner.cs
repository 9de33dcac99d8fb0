/*
 * Spawns _cloneAmount NaturePowerClone prefabs, one at each spawn point, passing each clone its
 * loop index as clone index, then destroys the spawner itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class NaturePowerSpawner : MonoBehaviour
{
    public List<Transform> cloneSpawnPoints = new List<Transform>();

    public GameObject naturePowerClonePrefab;
    public SoundEffectsManager soundEffectsManager;

    private void Start()
    {

    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _cloneAmount, bool _shouldRepeat, float _delayForSecondExplosion, int _skillID)
    {
        // cloneSpawnPoints needs at least _cloneAmount entries, and index i also picks each
        // clone's explosion prefab.
        for (int i = 0; i < _cloneAmount; i++)
        {
            Object.Instantiate(naturePowerClonePrefab, cloneSpawnPoints[i].position, Quaternion.identity).GetComponent<NaturePowerClone>().DefineParameters(_skillDamage, _skillKnockback, _critChance, _shouldRepeat, i, _delayForSecondExplosion, _cloneAmount, _skillID);
        }
        Object.Destroy(base.gameObject);
    }
}
