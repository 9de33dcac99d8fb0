/*
 * Keeps a running list of every Enemy whose collider enters this trigger. Entries are never
 * removed on exit, so an enemy that re-enters appears twice until ClearList empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuctionCollider : MonoBehaviour
{
    public List<Enemy> enemiesInside = new List<Enemy>();
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            enemiesInside.Add(enemy);      
        }
    }

    public void ClearList()
    {
        enemiesInside.Clear();
    }
}
