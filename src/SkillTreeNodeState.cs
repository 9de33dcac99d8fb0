/// <summary>
/// Skill tree node states valued zero to four; Locked is the default.
/// </summary>
public enum SkillTreeNodeState
{
    Locked,
    Blocked,
    Unavailable,
    Available,
    Active
}
