/*
 * Editor-created asset holding the list of food recipe assets, made through the Create Asset menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Food Recipe Database", menuName = "Scriptable Objects/Villages/Food Recipe Database")]
public class FoodRecipeDatabase : ScriptableObject
{
    public List<FoodRecipe> foodRecipes = new List<FoodRecipe>();
}
