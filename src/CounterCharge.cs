/*
 * Teaches the Lumberjack counter charge when this skill reaches level 1, after the base effect
 * runs.
 */
using UnityEngine;

public class CounterCharge : ClothingSkill
{
    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        // Assumes the character is a Lumberjack; the as cast yields null otherwise.
        Lumberjack lumberjack = character as Lumberjack;

        if (currentLevel == 1)
        {
            lumberjack.LearnCounterCharge();
        }
    }
}
