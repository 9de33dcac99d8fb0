// Builds the craft heroes' kit objects (Farmer, Blacksmith, Alchemist): the prefabs their skills
// spawn (seeds, water swipes, ...), made as inactive templates in code as the game's prefab assets would hold them.
// The hero itself and its stage come from KitScene/StageScene.
using UnityEngine;
using UnityEngine.Localization;

public static class KitCraftScene
{
    /// <summary>An animation event: the animator calls the named method on the object's scripts.</summary>
    public static void AnimationEvent(Component target, string method) => target.gameObject.SendMessage(method);

    /// <summary>The Farmer's Carrodrill as his skill pool ships it: an active skill that plants a carrot seed (a crop weapon with uses).</summary>
    public static Carrodrill Carrodrill => Object.Instantiate(Resources.Load<Carrodrill>("CharacterData/Farmer/Carrodrill"));

    /// <summary>The spear the Blacksmith forges, as his special command ships it: a thrust ahead of the firing point, 30 durability, 10 spent a thrust.</summary>
    public static Spear Spear => Object.Instantiate(Resources.Load<Spear>("CharacterData/Blacksmith/Spear"));

    /// <summary>The Alchemist's Chemist Refuge (shipped in his pool): an active skill that raises a wall and adds mercury to the concoction.</summary>
    public static ChemistRefuge ChemistRefuge() => Object.Instantiate(Resources.Load<ChemistRefuge>("CharacterData/Alchemist/ChemistRefuge"));
}
