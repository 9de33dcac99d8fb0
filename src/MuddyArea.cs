using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mud patch: slows enemies inside it with a caramelized debuff for duration seconds, then plays
/// its Stop animation.
/// </summary>
public class MuddyArea : MonoBehaviour
{
    public CaramelizedDebuff caramelizedDebuff;

    public float duration = 1f;
    public float slowMultiplier;

    public List<Enemy> enemiesInside = new List<Enemy>();

    public Animator animator;

    float elapsedTime;

    private void Start()
    {
        // A per-area copy of the debuff, so changes to it do not touch the shared asset.
        caramelizedDebuff = Instantiate(caramelizedDebuff);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;

        // Runs every frame once expired, so Clear and Play("Stop") repeat until something else
        // ends the object.
        if (elapsedTime > duration)
        {
            ClearList();
            animator.Play("Stop");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // if the area is colliding with an enemy
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            enemy.ApplyStatusEffect(caramelizedDebuff);

            enemiesInside.Add(enemy);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // if the area is no longer colliding with an enemy
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            if (enemy != null)
            {
                // Removal is by effect name, so it clears this debuff however it was applied.
                enemy.RemoveStatusEffect(caramelizedDebuff.effectName);

                RemoveEnemy(enemy);
            }            
        }
    }

    public void ClearList()
    {
        enemiesInside.Clear();
    }

    /// <summary>
    /// Matches by transform instance ID and skips destroyed entries; only the first match is
    /// removed.
    /// </summary>
    void RemoveEnemy(Enemy enemy)
    {
        int index = -1;

        for (int i = 0; i < enemiesInside.Count; i++)
        {
            // if the current enemy exists on the list
            if (enemiesInside[i] != null && enemy.transform.GetInstanceID() == enemiesInside[i].transform.GetInstanceID())
            {
                index = i;
                break;
            }
        }

        // if the script found the enemy
        if (index != -1)
        {
            // remove it from the list
            enemiesInside.RemoveAt(index);
        }
    }
}
