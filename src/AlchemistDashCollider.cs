/*
 * Trigger collider active during the dash that moves reagents from touched reactive skill objects
 * into the Concoct, up to a per-dash limit.
 */
using UnityEngine;

public class AlchemistDashCollider : MonoBehaviour
{
    public Alchemist alchemist;
    /// <summary>
    /// A limit of 0 disables collection entirely.
    /// </summary>
    private int reagentCollectionLimit;
    private int currentReagentsCollected;
    public void SetParameters(int _reagentCollectionLimit)
    {
        reagentCollectionLimit = _reagentCollectionLimit;
    }
    public void InitializeDash()
    {
        // Called at the start of each dash, so the limit applies per dash.
        currentReagentsCollected = 0;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            if (reagentCollectionLimit > 0 && currentReagentsCollected < reagentCollectionLimit)
            {
                MonoBehaviour[] behaviors = collision.gameObject.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour behavior in behaviors)
                {
                    // Every reactive component on the object counts, except those whose reagent is
                    // None.
                    if (behavior is IReactiveSkill reactiveSkill)
                    {
                        Reagent skillReagent = reactiveSkill.GetSkillReagent();
                        if (skillReagent != Reagent.None)
                        {
                            alchemist.AddReagentToConcoct(skillReagent);
                            currentReagentsCollected++;
                        }
                    }
                }
            }
        }
    }
}
