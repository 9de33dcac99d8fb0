/*
 * Enables the first amountOfRings ring objects and configures their damage colliders. The two
 * lists are paired by index and must each hold at least that many entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class InnerBatteryThunderRing : MonoBehaviour
{
    public List<GameObject> thunderRings = new List<GameObject>();
    public List<SkillDamageCollider> ringsSkillsColliders = new List<SkillDamageCollider>();

    public void DefineParameters(int damage, float knockback, float critChance, int amountOfRings, int skillID)
    {
        for (int i = 0; i < amountOfRings; i++)
        {
            thunderRings[i].SetActive(true);
            ringsSkillsColliders[i].SetAttributes(damage, knockback, critChance, true);
            ringsSkillsColliders[i].skillID = skillID;
        }
    }
}
