/*
 * Trigger area of a caramel puddle. Enemies that enter get the caramelized and candied debuffs and
 * are recorded in enemiesInside. Leaving removes the caramelized debuff and the record, and the
 * owning CaramelBall empties the record when the puddle expires.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaramelPuddle : MonoBehaviour
{
    public List<Enemy> enemiesInside = new List<Enemy>();

    public StatusEffect candiedDebuff;

    public CaramelizedDebuff caramelizedDebuff;

    public float slowMultiplier;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            enemy.ApplyStatusEffect(caramelizedDebuff);
            enemy.ApplyStatusEffect(candiedDebuff);
            enemiesInside.Add(enemy);
        }
            


    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            if(enemy != null)
            {
                // Only the caramelized debuff is removed, by name; the candied one stays on the
                // enemy.
                enemy.RemoveStatusEffect(caramelizedDebuff.effectName);
                RemoveEnemy(enemy);
            }
        }     
    }

    public void ClearList()
    {
        enemiesInside.Clear();
    }

    void RemoveEnemy(Enemy enemy)
    {
        int foundIndex = -1;

        // Matches by transform instance ID, skips destroyed entries, and removes only the first
        // match.
        for (int i = 0; i < enemiesInside.Count; i++)
        {
            if (enemiesInside[i] != null)
            {
                if (enemy.transform.GetInstanceID() == enemiesInside[i].transform.GetInstanceID())
                {
                    foundIndex = i;
                    break;
                }
            }
        }

        if(foundIndex != -1)
        {
            enemiesInside.RemoveAt(foundIndex);
        }   
    }

}
