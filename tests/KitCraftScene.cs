// Builds the craft heroes' kit objects for job 46 (Farmer, Blacksmith, Alchemist): the prefabs their skills
// spawn (seeds, water swipes, ...), made as inactive templates in code as the game's prefab assets would hold them.
// The hero itself and its stage come from KitScene/StageScene.
using UnityEngine;
using UnityEngine.Localization;

public static class KitCraftScene
{
    /// <summary>An animation event: the animator calls the named method on the object's scripts.</summary>
    public static void AnimationEvent(Component target, string method) => target.gameObject.SendMessage(method);

    /// <summary>The Farmer's Carrodrill: an active skill that plants a carrot seed (a crop weapon with uses).</summary>
    public static Carrodrill Carrodrill(int weaponUses)
    {
        var skill = ScriptableObject.CreateInstance<Carrodrill>();
        skill.skillID = 40;
        skill.skillType = SkillType.Active;
        skill.skillCooldown = 5f;
        skill.maxLevel = 1;
        skill.skillNameLocalizedString = new LocalizedString("Skills", "Carrodrill");
        skill.tooltipDescriptionsLocalizedStrings.Add(new LocalizedString("Skills", "Carrodrill_Description_1"));
        skill.seedPrefab = SeedPrefab(CropWeapon(skill.skillID, weaponUses));
        return skill;
    }

    public static CropWeapon CropWeapon(int plantingSkillID, int uses)
    {
        var weapon = ScriptableObject.CreateInstance<CropWeapon>();
        weapon.weaponName = "Carrot";
        weapon.weaponLocalizedName = new LocalizedString("Weapons", "Carrot");
        weapon.tooltipLocalizedDescriptions.Add(new LocalizedString("Weapons", "Carrot_Description_1"));
        weapon.weaponLevel = 1;
        weapon.weaponDamage = 12;
        weapon.weaponAttackSpeed = 1f;
        weapon.plantingSkillID = plantingSkillID;
        weapon.cropWeaponID = 1;
        weapon.weaponUses = uses;
        weapon.miniIcon = new Sprite();
        return weapon;
    }

    /// <summary>A planted seed: a PlayerObject trigger that the watering can waters and the harvesting radius picks.</summary>
    public static GameObject SeedPrefab(CropWeapon crop)
    {
        GameObject go = KitScene.Prefab("CarrotSeed", typeof(CircleCollider2D), typeof(SoundEffectsManager));
        go.tag = "PlayerObject";
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().radius = 0.2f;
        Seed seed = go.AddComponent<Seed>();
        seed.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        seed.cropWeapon = crop;
        seed.seedSprite = StartingScreenScene.Child(go, "Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        seed.waterHitEffectSpawnPoint = go.transform;
        seed.waterHitEffect = KitScene.Prefab("WaterHitEffect");
        seed.movementSpeedBuff = ScriptableObject.CreateInstance<StatBuff>();
        seed.movementSpeedBuff.affectedStat = StatName.MovementSpeed;
        seed.completionUI = StartingScreenScene.Child(go, "CompletionUI", typeof(SpriteRenderer), typeof(StatueCompletionUI)).GetComponent<StatueCompletionUI>();
        seed.completionUI.spriteRenderer = seed.completionUI.GetComponent<SpriteRenderer>();
        for (int i = 0; i < 6; i++)
        {
            seed.completionUI.threeHitHolderSprites.Add(null);
            seed.completionUI.fiveHitHolderSprites.Add(null);
        }
        return go;
    }

    /// <summary>The watering can's swipe: an animated trigger carrying the can's damage collider.</summary>
    public static GameObject WaterSwipePrefab()
    {
        GameObject go = KitScene.Prefab("WaterSwipe", typeof(Animator));
        GameObject colliderObject = StartingScreenScene.Child(go, "DamageCollider", typeof(CircleCollider2D));
        colliderObject.GetComponent<CircleCollider2D>().isTrigger = true;
        colliderObject.GetComponent<CircleCollider2D>().radius = 0.5f;
        WateringCanWaterBurst swipe = go.AddComponent<WateringCanWaterBurst>();
        swipe.damageCollider = colliderObject.AddComponent<WateringCanDamageCollider>();
        return go;
    }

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
