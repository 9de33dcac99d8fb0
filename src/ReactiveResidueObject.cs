/*
 * Residue left in the world that sets off skill reactions. When a trigger tagged PlayerObject
 * enters, it offers reagentSkillType to that object's IReactiveSkill components, flagged as coming
 * from residue, and switches itself off once one accepts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReactiveResidueObject : MonoBehaviour
{
    public ReactingSkillsType reagentSkillType;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            List<MonoBehaviour> monoBehaviours = collision.gameObject.GetComponents<MonoBehaviour>().ToList();
            foreach (MonoBehaviour monoBehaviour in monoBehaviours)
            {
                IReactiveSkill reactiveSkill = monoBehaviour as IReactiveSkill;
                // A component that declines by returning false does not end the loop; the next
                // reactive component on the same object is tried.
                if (reactiveSkill != null)
                {
                    //If was reacting
                    if (reactiveSkill.ReactToOtherSkill(reagentSkillType, true))
                    {
                        //Deactivate this object
                        gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
    }
}
