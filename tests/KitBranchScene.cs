// Round-2 helpers for the class-kit branch tests (job 46): enemies standing on a kit stage, status effects as
// their assets hold them, and the kit prefabs the branch tests need (harpoons, boat parts...), made as inactive
// templates in code as the game's prefab assets would hold them.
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

    /// <summary>A damage-over-time debuff that deals nothing itself (so only what it combines into hurts).</summary>
    public static T HarmlessDebuff<T>(string name, float duration) where T : StatusEffect
    {
        T effect = EnemyScene.Effect<T>(duration);
        effect.effectName = name;
        return effect;
    }

    public static StunDebuff Stun => Resources.Load<StunDebuff>("CharacterData/Farmer/StunDebuff");

    /// <summary>
    /// The Fisherman's Harpoon Throw: an active skill of several uses whose one roll (boot, plain, good bait,
    /// perfect bait) is shared by the volley, with its harpoon prefab (a trigger that flies right and hurts).
    /// </summary>
    public static HarpoonThrow HarpoonThrow(params float[] outcomeChances)
    {
        var skill = ScriptableObject.CreateInstance<HarpoonThrow>();
        skill.skillID = 70;
        skill.skillType = SkillType.Active;
        skill.skillDamage = 10;
        skill.skillCooldown = 5f;
        skill.maxLevel = 5;
        skill.hasNumberOfUses = true;
        skill.numberOfUses = 8;
        skill.outcomeChances = new System.Collections.Generic.List<float>(outcomeChances);
        skill.skillNameLocalizedString = new UnityEngine.Localization.LocalizedString("Skills", "HarpoonThrow");
        skill.tooltipDescriptionsLocalizedStrings.Add(new UnityEngine.Localization.LocalizedString("Skills", "HarpoonThrow_Description_1"));
        skill.damageEffect = EnemyScene.MakeHitEffectPrefab();

        GameObject harpoon = KitScene.Prefab("Harpoon", typeof(Animator), typeof(CircleCollider2D));
        harpoon.GetComponent<CircleCollider2D>().isTrigger = true;
        harpoon.GetComponent<CircleCollider2D>().radius = 0.2f;
        HarpoonProjectile projectile = harpoon.AddComponent<HarpoonProjectile>();
        projectile.animator = harpoon.GetComponent<Animator>();
        projectile.skillDamageCollider = harpoon.AddComponent<SkillDamageCollider>();
        projectile.movingSpeed = 6f;
        projectile.timeToDisappear = 3f;
        skill.skillPrefab = harpoon;
        return skill;
    }

    /// <summary>
    /// The Fisherman's Boat Voyage (a speed buff, a dash on the boat, a shark on a failed roll) and the boat's dash
    /// collider on the hero, which his prefab holds switched off.
    /// </summary>
    public static BoatVoyage BoatVoyage(Fisherman fisherman, float buffDuration, params float[] outcomeChances)
    {
        GameObject dashCollider = StartingScreenScene.Child(fisherman.gameObject, "BoatDashCollider", typeof(CircleCollider2D));
        dashCollider.GetComponent<CircleCollider2D>().isTrigger = true;
        dashCollider.GetComponent<CircleCollider2D>().radius = 0.4f;
        fisherman.boatVoyageDashCollider = dashCollider.AddComponent<SkillDamageCollider>();
        dashCollider.SetActive(false);

        var skill = ScriptableObject.CreateInstance<BoatVoyage>();
        skill.skillID = 71;
        skill.skillType = SkillType.Active;
        skill.skillDamage = 10;
        skill.skillCooldown = 20f;
        skill.maxLevel = 5;
        skill.outcomeChances = new System.Collections.Generic.List<float>(outcomeChances);
        skill.skillNameLocalizedString = new UnityEngine.Localization.LocalizedString("Skills", "BoatVoyage");
        skill.tooltipDescriptionsLocalizedStrings.Add(new UnityEngine.Localization.LocalizedString("Skills", "BoatVoyage_Description_1"));
        skill.buffDuration = buffDuration;
        skill.dashSpeed = 6f;
        skill.dashDuration = 0.5f;
        skill.damageHitEffect = EnemyScene.MakeHitEffectPrefab();
        skill.boatVoyageBuff = EnemyScene.Effect<BoatVoyageBuff>(buffDuration);
        skill.boatVoyageBuff.effectName = "BoatVoyage";
        skill.boatVoyageSharkPrefab = SharkPrefab();
        return skill;
    }

    /// <summary>The boat's shark: an enemy of the EnemyBoss layer that bites enemies, as its prefab holds it.</summary>
    public static GameObject SharkPrefab()
    {
        GameObject go = StageScene.MakeEnemyPrefab("BoatVoyageShark", 1000, true);
        Object.DestroyImmediate(go.GetComponent<Maligoo>());
        var stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.health = 1000;
        stats.isBoss = true;
        BoatVoyageShark shark = go.AddComponent<BoatVoyageShark>();
        shark.enemyBaseStats = stats;
        shark.isBoss = true;
        shark.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        shark.spriteTransform = StartingScreenScene.Child(go, "Sprite").transform;
        shark.maskTransform = StartingScreenScene.Child(go, "Mask").transform;
        shark.touchDamageColliderTransform = StartingScreenScene.Child(go, "TouchDamage").transform;
        shark.enemyDamageCollider = StartingScreenScene.Child(go, "Bite", typeof(CircleCollider2D)).AddComponent<EnemyDamageCollider>();
        return go;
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
