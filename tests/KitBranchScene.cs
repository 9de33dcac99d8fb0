// Helpers for the class-kit branch tests: enemies standing on a kit stage, status effects as
// their assets hold them, the Fisherman's shipped skills, and the kit prefabs the branch tests need, made as
// inactive templates in code as the game's prefab assets would hold them.
using UnityEngine;

public static class KitBranchScene
{
    /// <summary>Wave-less Maligoo enemies standing still at the given spots (awake one frame later).</summary>
    public static Maligoo[] StandingEnemies(int health, params Vector3[] spots)
    {
        var enemies = new Maligoo[spots.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            enemies[i] = EnemyScene.MakeMaligoo(health, 0f, spots[i]);
            enemies[i].gameObject.AddComponent<CircleCollider2D>().radius = 0.3f; // its body, which hits land on
        }
        StartingScreenScene.Activate();
        EngineLoop.Step(1f / 60f);
        return enemies;
    }

    /// <summary>
    /// The Alchemist's shipped damage-over-time debuff (CharacterData/Alchemist), cloned and set as his skills set
    /// their clones, here to deal nothing itself (so only what it combines into hurts).
    /// </summary>
    public static T HarmlessDebuff<T>(float duration) where T : StatusEffect
    {
        T effect = Object.Instantiate(Resources.Load<T>("CharacterData/Alchemist/" + typeof(T).Name));
        effect.effectDuration = duration;
        if (effect is BurnDebuff burn) burn.damage = 0;
        if (effect is BleedingDebuff bleeding) bleeding.damage = 0;
        if (effect is PoisonDebuff poison) poison.healthPercentageDamage = 0f;
        return effect;
    }

    public static StunDebuff Stun => Resources.Load<StunDebuff>("CharacterData/Farmer/StunDebuff");

    /// <summary>
    /// The Fisherman's Harpoon Throw as his skill pool ships it (CharacterData/Fisherman/HarpoonThrow: several uses
    /// whose one roll of boot, plain, good bait, perfect bait is shared by the volley, and its harpoon prefab), with
    /// the roll weights the test gives.
    /// </summary>
    public static HarpoonThrow HarpoonThrow(params float[] outcomeChances)
    {
        var skill = Object.Instantiate(Resources.Load<HarpoonThrow>("CharacterData/Fisherman/HarpoonThrow"));
        skill.outcomeChances = new System.Collections.Generic.List<float>(outcomeChances);
        return skill;
    }

    /// <summary>
    /// The Fisherman's Boat Voyage as his skill pool ships it (CharacterData/Fisherman/BoatVoyage: a speed buff, a dash
    /// on the boat through the dash collider his prefab holds, a shark on a failed roll), with the buff's length and
    /// the roll weights the test gives.
    /// </summary>
    public static BoatVoyage BoatVoyage(float buffDuration, params float[] outcomeChances)
    {
        var skill = Object.Instantiate(Resources.Load<BoatVoyage>("CharacterData/Fisherman/BoatVoyage"));
        skill.buffDuration = buffDuration;
        skill.outcomeChances = new System.Collections.Generic.List<float>(outcomeChances);
        return skill;
    }

    /// <summary>Forges the given weapon as the forging menu does: special command, pick the option, forge animation ends.</summary>
    public static void Forge(Blacksmith smith, int weaponID)
    {
        smith.OnSpecialSkill(HeroScene.Press());
        ForgingSpecialUI menu = Object.FindObjectOfType<ForgingSpecialUI>();
        System.Array.Find(menu.GetComponentsInChildren<ForgingUIWeaponOption>(), o => o.weaponID == weaponID).OnPointerClick(null);
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished");
    }

    /// <summary>
    /// The Smelting Furnace's facility (a placed station a forged weapon can strike), as the Blacksmith's skill pool
    /// ships it: struck, it lobs a shot that bursts with the weapon's damage times its multiplier, and gives the weapon
    /// its fire.
    /// </summary>
    public static BlacksmithFacility Facility(Vector3 position, float damageMultiplier)
    {
        GameObject prefab = Resources.Load<GameObject>("CharacterObjects/Blacksmith/SmeltingFurnace");
        BlacksmithFacility facility = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<BlacksmithFacility>();
        facility.DefineParameters(30f, false, 0f, damageMultiplier, 1f);
        return facility;
    }

    /// <summary>
    /// A Cutting Excellence cut: the shipped scissors summoned over the seamstress as the skill does, following her
    /// and pointing where she aims; their blades cut the threads they touch.
    /// </summary>
    public static CuttingExcellenceAttack Cut(Seamstress seamstress, int damage)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("CharacterObjects/Seamstress/CuttingExcellenceAttack"),
            seamstress.transform.position + new Vector3(0f, 0.16f, 0f), Quaternion.identity);
        CuttingExcellenceAttack scissors = go.GetComponent<CuttingExcellenceAttack>();
        scissors.DefineParameters(damage, 0f, 0f, seamstress.transform, false, 1);
        return scissors;
    }
}
