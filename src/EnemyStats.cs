/*
 * Designer-made asset holding an enemy type's base health, speed, action interval and behaviour
 * flags, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyStats", menuName = "Enemy/EnemyStats", order = 1)]
public class EnemyStats : ScriptableObject
{
    public int health;
    public float movingSpeed;
    public float timeBetweenActions;

    public bool isImmuneToKnockbacks;
    public bool isFlyingEnemy;
    public bool isImmobileEnemy;
    public bool isBoss;
}
