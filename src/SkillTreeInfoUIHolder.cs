/*
 * Keeps at most one instantiated copy of a skill tree info prefab under this object, replacing it,
 * clearing it on null, or exposing its SkillTreeManager.
 */
using UnityEngine;

public class SkillTreeInfoUIHolder : MonoBehaviour
{
    [SerializeField] GameObject skillTreeInfo;

    public void UpdateInfo(GameObject info)
    {
        if (skillTreeInfo != null)
        {
            // Destroy is deferred to the end of the frame, so the old copy still exists briefly
            // alongside the new one.
            Destroy(skillTreeInfo);
        }

        if (info == null)
        {
            skillTreeInfo = null;
            return;
        }

        skillTreeInfo = Instantiate(info, transform);
    }

    public void ToggleSkillTreeInfo(bool isActive)
    {
        if (skillTreeInfo != null)
        {
            skillTreeInfo.SetActive(isActive);
        }
    }

    public SkillTreeManager GetSkillTreeManager()
    {
        if (skillTreeInfo != null)
        {
            return skillTreeInfo.GetComponent<SkillTreeManager>();
        }
        else
        {
            return null;
        }
    }
}
