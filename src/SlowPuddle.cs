/*
 * Timed puddle that slows enemies inside it. DefineParameters must run first to set its lifetime
 * and clone the caramelized debuff with the given slow strength. Entering enemies get the debuff
 * and are tracked in enemiesInside; leaving ones lose the debuff by name and are dropped from the
 * list. Once the duration passes, it plays its Vanish animation once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlowPuddle : MonoBehaviour
{
    public CaramelizedDebuff caramelizedDebuff;
    public SkillDamageCollider skillDamageCollider;
    public List<Enemy> enemiesInside = new List<Enemy>();
    public Animator animator;
    public float slowMultiplier;
    private float duration;
    private float elapsedTime;
    private bool isVanishing;

    public void DefineParameters(float _duration, float _slowMultiplier)
    {
        duration = _duration;
        slowMultiplier = _slowMultiplier;

        // Cloning lets each puddle carry its own slow strength without changing the assigned
        // debuff object.
        caramelizedDebuff = Instantiate(caramelizedDebuff);
        caramelizedDebuff.slowStrength = _slowMultiplier;
    }

    private void Update()
    {
        if (!isVanishing)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > duration)
            {
                // The flag stops the timer and keeps Vanish from being restarted every frame.
                isVanishing = true;
                animator.Play("Vanish");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemyAux = collision.GetComponent<Enemy>();
            enemyAux.ApplyStatusEffect(caramelizedDebuff);

            enemiesInside.Add(enemyAux);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemyAux = collision.GetComponent<Enemy>();

            if (enemyAux != null)
            {
                enemyAux.RemoveStatusEffect(caramelizedDebuff.effectName);

                RemoveEnemy(enemyAux);
            }
        }
    }

    public void ClearList()
    {
        enemiesInside.Clear();
    }

    private void RemoveEnemy(Enemy enemy)
    {
        int index = -1;

        for (int i = 0; i < enemiesInside.Count; i++)
        {
            // Matches by transform instance ID and skips destroyed entries; only the first match
            // is removed.
            if (enemiesInside[i] != null)
            {
                if (enemy.transform.GetInstanceID() == enemiesInside[i].transform.GetInstanceID())
                {
                    index = i;
                    break;
                }
            }
        }

        if (index != -1)
        {
            enemiesInside.RemoveAt(index);
        }
    }
}
