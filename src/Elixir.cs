/*
 * Data asset for one elixir, creatable from the "ElixirSystem/ElixirInfo" asset menu. It holds its
 * ID, localized name, icon, the materials needed to concoct it, and its skills and skills prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Elixir", menuName = "ElixirSystem/ElixirInfo")]
public class Elixir : ScriptableObject
{
    public int elixirID;
    public LocalizedString elixirName;
    public Sprite elixirSprite;
    public List<UpgradeMaterialInfo> materialsNeededToConcoct = new List<UpgradeMaterialInfo>();
    public GameObject elixirSkillsPrefab;
    public List<ElixirSkill> elixirSkills = new List<ElixirSkill>();
}
