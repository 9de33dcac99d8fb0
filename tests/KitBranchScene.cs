// Round-2 helpers for the class-kit branch tests (job 46): enemies standing on a kit stage, status effects as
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

    /// <summary>A damage-over-time debuff that deals nothing itself (so only what it combines into hurts).</summary>
    public static T HarmlessDebuff<T>(string name, float duration) where T : StatusEffect
    {
        T effect = EnemyScene.Effect<T>(duration);
        effect.effectName = name;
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
    /// A blacksmith facility (a placed station a forged weapon can strike): it bursts with the weapon's damage
    /// times its multiplier and gives the weapon its element.
    /// </summary>
    public static BlacksmithFacility Facility(Vector3 position, ElementalAugmentType augment, float damageMultiplier)
    {
        GameObject go = StartingScreenScene.Make("Facility", typeof(Animator), typeof(SoundEffectsManager), typeof(BoxCollider2D));
        go.tag = "PlayerObject";
        go.transform.position = position;
        BlacksmithFacility facility = go.AddComponent<BlacksmithFacility>();
        facility.animator = go.GetComponent<Animator>();
        facility.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        facility.augmentType = augment;
        GameObject area = StartingScreenScene.Child(go, "BuffArea");
        facility.buffArea = StartingScreenScene.Child(area, "Collider", typeof(CircleCollider2D)).AddComponent<BuffAreaCollider>();
        area.SetActive(false);
        GameObject burst = KitScene.Prefab("FacilityBurst", typeof(CircleCollider2D));
        burst.GetComponent<CircleCollider2D>().isTrigger = true;
        burst.AddComponent<BurstAttack>().skillDamageCollider = burst.AddComponent<SkillDamageCollider>();
        facility.attackPrefab = burst;
        StartingScreenScene.Activate();
        facility.DefineParameters(30f, false, 0f, damageMultiplier, 1f);
        return facility;
    }

    /// <summary>
    /// The seamstress's ground needle whose thread is the object cutters and shocks touch: the thread's own box
    /// (tagged ConnectingThread) and, under it, the damage box that a cut or a shock switches on.
    /// </summary>
    public static GameObject CuttableNeedlePrefab()
    {
        GameObject go = KitScene.Prefab("GroundNeedle");
        GroundNeedle needle = go.AddComponent<GroundNeedle>();
        needle.connectingThreadsOriginPoint = StartingScreenScene.Child(go, "ThreadOrigin").transform;
        GameObject threadObject = StartingScreenScene.Child(go, "Thread", typeof(SpriteRenderer), typeof(Animator), typeof(SoundEffectsManager), typeof(BoxCollider2D));
        threadObject.tag = "ConnectingThread";
        ConnectingThread thread = threadObject.AddComponent<ConnectingThread>();
        thread.spriteRenderer = threadObject.GetComponent<SpriteRenderer>();
        thread.animator = threadObject.GetComponent<Animator>();
        thread.soundEffectsManager = threadObject.GetComponent<SoundEffectsManager>();
        thread.threadCollider = threadObject.GetComponent<BoxCollider2D>();
        thread.threadCollider.isTrigger = true;
        thread.threadCollider.size = new Vector2(1f, 0.2f);
        GameObject damage = StartingScreenScene.Child(threadObject, "DamageCollider", typeof(BoxCollider2D));
        thread.damageCollider = damage.GetComponent<BoxCollider2D>();
        thread.damageCollider.isTrigger = true;
        thread.damageCollider.size = new Vector2(1f, 0.2f);
        thread.damageCollider.enabled = false;
        thread.skillDamageCollider = damage.AddComponent<SkillDamageCollider>();
        thread.timeToDisappear = 30f;
        thread.DefineOriginPoint(needle.connectingThreadsOriginPoint, 0f);
        thread.groundNeedles.Add(needle);
        needle.threads.Add(thread);
        return go;
    }

    /// <summary>A Cutting Excellence cut: a trigger that cuts the threads it touches.</summary>
    public static CuttingExcellenceSkillCollider Cut(Vector3 position, int damage)
    {
        GameObject go = StartingScreenScene.Make("Cut", typeof(CircleCollider2D));
        go.transform.position = position;
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().radius = 0.2f;
        CuttingExcellenceSkillCollider cut = go.AddComponent<CuttingExcellenceSkillCollider>();
        cut.SetAttributes(damage, 0f, 0f, EnemyScene.MakeHitEffectPrefab(), true);
        cut.DefineThreadCutParameters(false, 0f, 0);
        return cut;
    }
}
