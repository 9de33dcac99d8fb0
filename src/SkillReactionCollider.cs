/*
 * Lets a skill offer its own reaction type to other player skills. On contact with a trigger
 * tagged PlayerObject, it calls the first IReactiveSkill component found, flagged as not coming
 * from residue.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillReactionCollider : MonoBehaviour
{
    private ReactingSkillsType reagentSkillType;

    public void DefineSkillReagentType(ReactingSkillsType skillType)
    {
        reagentSkillType = skillType;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            List<MonoBehaviour> monoBehaviours = collision.gameObject.GetComponents<MonoBehaviour>().ToList();
            foreach(MonoBehaviour monoBehaviour in monoBehaviours)
            {
                IReactiveSkill reactiveSkill = monoBehaviour as IReactiveSkill;
                if (reactiveSkill != null)
                {
                    // The result is ignored and the loop stops at the first reactive component,
                    // even if that component declined.
                    reactiveSkill.ReactToOtherSkill(reagentSkillType , false);
                    break;
                }
            }
        }
    }
}
