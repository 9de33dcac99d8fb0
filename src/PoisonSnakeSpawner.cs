/*
 * Spawns eight poison snakes 45° apart around its position. Each gets the stored damage, knockback
 * 1, the stored crit and its own random lifetime. DefineParameters must be called before
 * SpawnPoisonSnakes runs, or snakes spawn with zero damage and crit.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PoisonSnakeSpawner : MonoBehaviour
{
    public GameObject poisonSnakePrefab;
    public float minDuration;
    public float maxDuration;

    private int damage;
    private float critChance;

    public void DefineParameters(int snakeDamage, float _critChance)
    {
        damage = snakeDamage;
        critChance = _critChance;
    }

    private void SpawnPoisonSnakes()
    {
        SpawnPoisonSnake(0);
        SpawnPoisonSnake(45);
        SpawnPoisonSnake(90);
        SpawnPoisonSnake(135);
        SpawnPoisonSnake(180);
        SpawnPoisonSnake(225);
        SpawnPoisonSnake(270);
        SpawnPoisonSnake(315);
    }

    private void SpawnPoisonSnake(float angle)
    {
        PoisonSnake poisonSnake = Instantiate(poisonSnakePrefab, transform.position, Quaternion.identity).GetComponent<PoisonSnake>();
        poisonSnake.DefineParameters(this.damage, 1, critChance, angle);
        poisonSnake.skillDamageCollider.skillID = -2;

        // Float Random.Range can return any value from minDuration to maxDuration inclusive, so
        // the snakes vanish at different times.
        float duration = Random.Range(minDuration, maxDuration);
        poisonSnake.timeToDisappear = duration;
    }
}
