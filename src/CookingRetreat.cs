/*
 * Clothing skill that, at level 1 only, gives the Chef the prefab it spawns on each dash.
 */
using UnityEngine;

public class CookingRetreat : ClothingSkill
{
    public GameObject cookingRetreatPrefab;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Chef chef = character as Chef;

        if (currentLevel == 1)
        {
            chef.SetCookingRetreat(cookingRetreatPrefab);
            return;
        }
    }
}
