/*
 * Asset holding a character's base health, speed, crit and block chances and revive count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterBaseStats", menuName = "Player/CharacterBaseStats", order = 1)]
public class CharacterStats : ScriptableObject
{
    #region METERS

    public int health;
    public float movingSpeed;
    public float critChance;
    public float blockChance;

    #endregion

    #region SKILLS

    public int reviveCount;

    #endregion
}
