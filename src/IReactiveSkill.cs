/// <summary>
/// Contract exposing a skill's reagent and a boolean reaction to another skill type.
/// </summary>
internal interface IReactiveSkill
{
    Reagent GetSkillReagent();
    bool ReactToOtherSkill(ReactingSkillsType skillType, bool isReactiveResidue);
}
