/// <summary>
/// Serializable prerequisite entry pairing a skill ID with a skill level.
/// </summary>
[System.Serializable]
public struct SkillPreRequisiteInfo
{
    public int skillID;
    public int skillLevel;
}
