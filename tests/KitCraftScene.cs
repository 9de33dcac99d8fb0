// Builds the craft heroes' kit objects for job 46 (Farmer, Blacksmith, Alchemist): the prefabs their skills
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

    /// <summary>The spear the Blacksmith forges: a thrust ahead of the firing point, 10 durability spent a thrust.</summary>
    public static Spear Spear(int durability)
    {
        var spear = ScriptableObject.CreateInstance<Spear>();
        spear.weaponName = "Spear";
        spear.weaponLocalizedName = new LocalizedString("Weapons", "Spear");
        spear.tooltipLocalizedDescriptions.Add(new LocalizedString("Weapons", "Spear_Description_1"));
        spear.weaponLevel = 1;
        spear.maxLevel = 5;
        spear.weaponDamage = 15;
        spear.weaponAttackSpeed = 1f;
        spear.forgeableWeaponID = 1 + (int)ForgeableWeaponType.Spear;
        spear.weaponType = ForgeableWeaponType.Spear;
        spear.weaponDurability = durability;
        spear.weaponEffect = SpearThrustPrefab();
        return spear;
    }

    public static GameObject SpearThrustPrefab()
    {
        GameObject go = KitScene.Prefab("SpearThrust", typeof(Animator), typeof(SoundEffectsManager), typeof(BoxCollider2D));
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        SpearThrust thrust = go.AddComponent<SpearThrust>();
        thrust.animator = go.GetComponent<Animator>();
        thrust.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        thrust.damageCollider = go.AddComponent<ForgedWeaponDamageCollider>();
        thrust.pointCollider = StartingScreenScene.Child(go, "Point", typeof(BoxCollider2D)).AddComponent<ForgedWeaponDamageCollider>();
        return go;
    }

    /// <summary>The Alchemist's Chemist Refuge (shipped in his pool): an active skill that raises a wall and adds mercury to the concoction.</summary>
    public static ChemistRefuge ChemistRefuge() => Object.Instantiate(Resources.Load<ChemistRefuge>("CharacterData/Alchemist/ChemistRefuge"));
}
