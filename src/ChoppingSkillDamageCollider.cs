/*
 * A skill collider that damages enemies through the base DoDamage. It bursts bubbles or cuts trees
 * using its charge level and z rotation, and breaks special event objects.
 */
using UnityEngine;

public class ChoppingSkillDamageCollider : SkillDamageCollider
{
    /// <summary>
    /// Serialized, so a prefab can set the default; DefineTreeCutParameters overrides it at
    /// runtime.
    /// </summary>
    [SerializeField] private int chargeLevel = 1;

    public void DefineTreeCutParameters(int _chargeLevel)
    {
        chargeLevel = _chargeLevel;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);
        }
        else if (collision.CompareTag("PlayerObject"))
        {
            if (collision.GetComponent<BeaverBubble>())
            {
                collision.GetComponent<BeaverBubble>().BurstBubble();
                return;
            }
            // Unlike the axe collider, it passes no bonus lumber.
            collision.GetComponent<LumberjackTree>().CutTree(chargeLevel, transform.eulerAngles.z);
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }
}
