/*
 * Dodge skill data holding dash speed and duration, shown with levelUpSprite.
 */
using UnityEngine;

public class DodgeSkill : CharacterSkill
{
    public float dodgeSpeed;
    public float dodgeDuration;
    public Sprite levelUpSprite;

    public override Sprite GetSkillSprite()
    {
        return levelUpSprite;
    }
}
