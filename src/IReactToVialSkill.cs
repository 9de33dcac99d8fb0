/// <summary>
/// Members take a multiplier and a maximum increase for a skill's size or damage.
/// </summary>
internal interface IReactToVialSkill
{
    void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease);
    void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease);
}
