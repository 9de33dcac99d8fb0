// Builds the parts of a stage scene that field events, area bosses and the lumberjack event need, on top of
// StageScene: the field event manager with its spawners, field event and boss prefabs (inactive templates, as
// prefabs are), a dropped material, the area boss stage's wave settings, and the hero's weapon swing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public static class BossScene
{
    /// <summary>The persistent managers, the chosen stage (Sculptor, Normal) and the stage's objects, still inactive.</summary>
    public static StageScene BuildStage(int waveEnemies = 1, float spawnInterval = 30f,
                                        DifficultySetting difficulty = DifficultySetting.Normal)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Sculptor, StageBuff.None, difficulty);
        return StageScene.Build(waveEnemies, spawnInterval);
    }

    /// <summary>Activates what was built and runs the first frame (StageManager.Start).</summary>
    public static void Enter()
    {
        StartingScreenScene.Activate();
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>
    /// The stage's FieldEventManager with one spawner per prefab list, each spawner at its own spot
    /// (out of the camera's view, as the scene places them).
    /// </summary>
    public static FieldEventManager AddFieldEvents(StageScene stage, params (Vector3 spot, GameObject[] prefabs)[] spawners)
    {
        GameObject root = StartingScreenScene.Make("FieldEvents");
        for (int i = 0; i < spawners.Length; i++)
        {
            FieldEventSpawner spawner = StartingScreenScene.Child(root, "Spawner" + i).AddComponent<FieldEventSpawner>();
            spawner.transform.position = spawners[i].spot;
            foreach (GameObject prefab in spawners[i].prefabs)
                spawner.fieldEvents.Add(new FieldEventSpawnInfo { fieldEventPrefab = prefab, spawnChance = 1f });
        }
        FieldEventManager manager = root.AddComponent<FieldEventManager>();
        manager.spawnDelay = 5f;
        stage.manager.fieldEventManager = manager;
        return manager;
    }

    /// <summary>A field event creature (an Applecone: it stands still) of the given type, dropping the given collectable.</summary>
    public static GameObject FieldEventPrefab(string name, FieldEventType type, GameObject drop)
    {
        GameObject go = EnemyTemplate(name, "Enemy");
        EnemyDropSystem drops = go.AddComponent<EnemyDropSystem>();
        drops.isFieldMaterial = true;
        drops.dropList = new List<DropInfo> { new DropInfo { dropPrefab = drop, amount = 1, dropChance = 1f } };
        AppleconeFieldEvent fieldEvent = go.AddComponent<AppleconeFieldEvent>();
        fieldEvent.enemyBaseStats = Stats(20, 0f, false);
        fieldEvent.fieldEventType = type;
        fieldEvent.deathEffect = Template(name + "DeathEffect");
        return go;
    }

    /// <summary>A field material's pickup as its prefab is: a trigger tagged Collectible that the hero collects.</summary>
    public static GameObject MaterialDropPrefab(MaterialInfo material)
    {
        GameObject go = Template(material.materialName);
        go.tag = "Collectible";
        var collider = go.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.2f;
        collider.enabled = false; // on once the drop has landed
        MaterialCollectable pickup = go.AddComponent<MaterialCollectable>();
        pickup.materialInfo = material;
        pickup.collectableType = CollectableType.Material;
        pickup.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        pickup.spriteTransform = StartingScreenScene.Child(go, "Sprite").transform;
        pickup.dropLaunchYPosition = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
        pickup.magnetizeVelocity = new AnimationCurve(new Keyframe(0f, 8f), new Keyframe(1f, 8f));
        return go;
    }

    public static MaterialInfo Material(int id, string name)
    {
        MaterialInfo material = ScriptableObject.CreateInstance<MaterialInfo>();
        material.materialID = id;
        material.materialName = name;
        material.materialType = MaterialType.Material;
        material.isFieldMaterial = true;
        return material;
    }

    /// <summary>
    /// Makes the stage an area boss stage (as the stage scene's WaveManager is set): the boss comes from
    /// <paramref name="bossPrefab"/> at the spawn point once every wave enemy is down, with its own camera.
    /// </summary>
    public static void MakeAreaBossStage(StageScene stage, GameObject bossPrefab)
    {
        stage.waves.isAreaBossStage = true;
        stage.waves.lastBossPrefab = bossPrefab;
        stage.waves.areaBossSpawnCamera = StartingScreenScene.Make("AreaBossSpawnCamera");
        stage.waves.areaBossSpawnPoint = StartingScreenScene.Make("AreaBossSpawnPoint").transform;
        stage.waves.areaBossSpawnPoint.position = new Vector3(3f, 2f, 0f);
        stage.ui.areaBossWarningUI.AddComponent<Animator>();
        GameplayManager.instance.isAreaBossStage = true;
    }

    /// <summary>The Maleagle area boss as its prefab is (its attacks are never chosen: the test only fights it).</summary>
    public static GameObject MaleaglePrefab(int health)
    {
        GameObject go = EnemyTemplate("Maleagle", "EnemyBoss");
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        StartingScreenScene.Child(go, "CameraFocalPoint");
        RangedAttackManager feathers = go.AddComponent<RangedAttackManager>();
        feathers.firePointHolder = StartingScreenScene.Child(go, "FirePoints").transform;
        Maleagle boss = go.AddComponent<Maleagle>();
        boss.enemyBaseStats = Stats(health, 1f, true);
        boss.isBoss = true;
        boss.projectileManager = feathers;
        boss.firingPoint = feathers.firePointHolder;
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.bossHealthBarPrefab = HealthBarPrefab();
        boss.localizedBossName = new LocalizedString("Bosses", "Maleagle");
        boss.deathEffect = Template("MaleagleDeathEffect");
        boss.timeToFinishSpawnAnimation = 1f;
        boss.timeBetweenAttacks = 1000f;
        boss.myCollider = go.GetComponent<CircleCollider2D>();
        boss.touchDamageCollider = go.GetComponent<CircleCollider2D>();
        return go;
    }

    /// <summary>The CorruptedArcher area boss as its prefab is: out of melee reach it only ever takes the aimed shot.</summary>
    public static GameObject CorruptedArcherPrefab(int health, float timeBetweenAttacks)
    {
        GameObject go = EnemyTemplate("CorruptedArcher", "EnemyBoss");
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        StartingScreenScene.Child(go, "CameraFocalPoint");
        RangedAttackManager arrows = go.AddComponent<RangedAttackManager>();
        arrows.firePointHolder = StartingScreenScene.Child(go, "FirePoints").transform;
        CorruptedArcher boss = go.AddComponent<CorruptedArcher>();
        boss.enemyBaseStats = Stats(health, 1f, true);
        boss.isBoss = true;
        boss.meleeAttackManager = go.AddComponent<EnemyAttackManager>();
        boss.projectileManager = arrows;
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.bossHealthBarPrefab = HealthBarPrefab();
        boss.localizedBossName = new LocalizedString("Bosses", "CorruptedArcher");
        boss.evadeAttackCircleIndicator = StartingScreenScene.Child(go, "EvadeIndicator").transform;
        boss.evadeAttackArea = StartingScreenScene.Child(boss.evadeAttackCircleIndicator.gameObject, "EvadeArea").transform;
        boss.levelUpEffect = StartingScreenScene.Child(go, "LevelUpEffect", typeof(Animator));
        boss.bigArrowPrefab = Template("BigArrow");
        boss.attackWeights = new List<float> { 0f, 0f, 0f, 1f };
        boss.timeToFinishSpawnAnimation = 1f;
        boss.timeBetweenAttacks = timeBetweenAttacks;
        return go;
    }

    /// <summary>The Maligdrum area boss as its prefab is: its first attack is the command to explode.</summary>
    public static GameObject MaligdrumPrefab(int health, float timeBetweenAttacks)
    {
        GameObject go = EnemyTemplate("Maligdrum", "EnemyBoss");
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        StartingScreenScene.Child(go, "CameraFocalPoint");
        Maligdrum boss = go.AddComponent<Maligdrum>();
        boss.enemyBaseStats = Stats(health, 1f, true);
        boss.isBoss = true;
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.bossHealthBarPrefab = HealthBarPrefab();
        boss.localizedBossName = new LocalizedString("Bosses", "Maligdrum");
        boss.maligdrumBuff = ScriptableObject.CreateInstance<MaligdrumBuff>();
        boss.commandAttackCircleArea = StartingScreenScene.Child(go, "CommandAttackArea").transform;
        boss.timeToFinishSpawnAnimation = 1f;
        boss.timeBetweenAttacks = timeBetweenAttacks;
        boss.commandAttackDuration = 1f;
        boss.attacksUntilExplosiveCommand = 0;
        return go;
    }

    /// <summary>A Frogolem mini-boss as its prefab is: a wave enemy marked as a boss, with a ranged attack.</summary>
    public static GameObject FrogolemMiniBossPrefab(int health)
    {
        GameObject go = EnemyTemplate("FrogolemMiniBoss", "Enemy");
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        go.GetComponent<EnemyDropSystem>().isBoss = true;
        EnemyAttackManager ranged = go.AddComponent<EnemyAttackManager>();
        FrogolemMiniBoss boss = go.AddComponent<FrogolemMiniBoss>();
        boss.enemyBaseStats = Stats(health, 1f, true);
        boss.isBoss = true;
        boss.rangedAttackManager = ranged;
        boss.crowdCollision = StartingScreenScene.Child(go, "CrowdCollision", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.deathEffect = Template("FrogolemDeathEffect");
        return go;
    }

    /// <summary>The stage's mid-run chests, one per mini-boss wave, hidden until a mini-boss falls.</summary>
    public static Chest AddStageChest(StageScene stage)
    {
        GameObject go = StartingScreenScene.Child(stage.manager.gameObject, "SkillChest" + stage.manager.stageChests.Count, typeof(CircleCollider2D));
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.SetActive(false);
        Chest chest = go.AddComponent<Chest>();
        chest.chestType = ChestType.Skill;
        stage.manager.stageChests.Add(go);
        return chest;
    }

    /// <summary>The GreatMaligmic area boss as its prefab is (its attacks are never chosen).</summary>
    public static GameObject GreatMaligmicPrefab(int health)
    {
        GameObject go = EnemyTemplate("GreatMaligmic", "EnemyBoss");
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        StartingScreenScene.Child(go, "CameraFocalPoint");
        ArchProjectileAttackManager projectiles = go.AddComponent<ArchProjectileAttackManager>();
        projectiles.firePointHolder = StartingScreenScene.Child(go, "FirePoints").transform;
        GreatMaligmic boss = go.AddComponent<GreatMaligmic>();
        boss.enemyBaseStats = Stats(health, 1f, true);
        boss.isBoss = true;
        boss.archProjectileManager = projectiles;
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.bossHealthBarPrefab = HealthBarPrefab();
        boss.localizedBossName = new LocalizedString("Bosses", "GreatMaligmic");
        boss.timeToFinishSpawnAnimation = 1f;
        boss.timeBetweenAttacks = 1000f;
        boss.agrianaUnlockEvent = Template("AgrianaUnlockEvent");
        boss.goldCollectablePrefab = Template("GoldCoin");
        GoldCollectable coin = boss.goldCollectablePrefab.AddComponent<GoldCollectable>();
        coin.collectableType = CollectableType.Gold;
        coin.spriteTransform = StartingScreenScene.Child(coin.gameObject, "Sprite").transform;
        coin.dropLaunchYPosition = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
        return go;
    }

    /// <summary>
    /// The CroakingPeak area boss, which stands in the stage from the start (inert, its colliders off) until the
    /// wave manager wakes it; with its helper, the Alchemist (who never comes in this fight: long timers).
    /// </summary>
    public static CroakingPeak CroakingPeakOnStage(StageScene stage, int health)
    {
        GameObject go = Enemy(StartingScreenScene.Make("CroakingPeak"), "EnemyBoss");
        go.transform.position = new Vector3(3f, 2f, 0f);
        go.GetComponent<CircleCollider2D>().enabled = false;
        go.AddComponent<EnemyDropSystem>().dropList = new List<DropInfo>();
        StartingScreenScene.Child(go, "CameraFocalPoint");
        CroakingPeak boss = go.AddComponent<CroakingPeak>();
        boss.enemyBaseStats = Stats(health, 0f, true);
        boss.isBoss = true;
        boss.myCollider = go.GetComponent<CircleCollider2D>();
        boss.touchCollider = StartingScreenScene.Child(go, "Touch", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
        boss.touchCollider.enabled = false;
        boss.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        boss.bossHealthBarPrefab = HealthBarPrefab();
        boss.localizedBossName = new LocalizedString("Bosses", "CroakingPeak");
        boss.deathEffect = Template("CroakingPeakDeathEffect");
        boss.laserHolder = StartingScreenScene.Child(go, "LaserHolder").transform;
        boss.timeToFinishSpawnAnimation = 1f;
        boss.timeBetweenAttacks = boss.timeUntilElectricMaelstrom = boss.timeToChangePedestal = 1000f;
        boss.damageToChangePedestal = 1000;

        GameObject alchemist = StartingScreenScene.Make("AlchemistAssist", typeof(Animator), typeof(SpriteRenderer));
        boss.alchemistAssist = alchemist.AddComponent<AlchemistAssist>();
        boss.alchemistAssist.animator = alchemist.GetComponent<Animator>();
        boss.alchemistAssist.spriteRenderer = alchemist.GetComponent<SpriteRenderer>();
        boss.alchemistAssist.timeToAppear = 1000f;

        stage.waves.areaBossIsAlwaysOnStage = true;
        stage.waves.areaBoss = boss;
        return boss;
    }

    /// <summary>A pedestal of the CroakingPeak as the stage holds it: the hits it takes go on to the boss.</summary>
    public static CroakingPeakPedestal CroakingPeakPedestal(CroakingPeak boss, Vector3 position)
    {
        GameObject go = Enemy(StartingScreenScene.Make("CroakingPeakPedestal"), "Enemy");
        go.transform.position = position;
        go.AddComponent<EnemyAttackManager>();
        CroakingPeakPedestal pedestal = go.AddComponent<CroakingPeakPedestal>();
        pedestal.enemyBaseStats = Stats(1, 0f, false);
        pedestal.croakingPeak = boss;
        pedestal.myCollider = go.GetComponent<CircleCollider2D>();
        pedestal.powerLineAnimator = StartingScreenScene.Child(go, "PowerLine", typeof(Animator)).GetComponent<Animator>();
        boss.pedestals.Add(pedestal);
        return pedestal;
    }

    /// <summary>
    /// On an area boss stage just entered: downs the wave enemies and runs the boss's entrance (warning,
    /// spawn, its spawn animation, the camera's return). Returns the boss.
    /// </summary>
    public static T SummonAreaBoss<T>(StageScene stage) where T : Enemy
    {
        for (int i = 0; i < 600 && !stage.waves.isLastWave; i++) EngineLoop.Step(1f / 60f);
        for (int i = 0; i < 30; i++) EngineLoop.Step(1f / 60f);
        foreach (Enemy enemy in Object.FindObjectsOfType<Maligoo>())
            enemy.DoDamageToEnemy(1000, 0f, enemy.transform.position, false, null, false);
        for (int i = 0; i < 460; i++) EngineLoop.Step(1f / 60f);
        return Object.FindObjectOfType<T>();
    }

    /// <summary>The lumberjack's cage of tendrils as the stage holds it: a SpecialEvent the hero's hits break.</summary>
    public static AxelUnlockEvent AxelUnlockEvent(Vector3 position)
    {
        GameObject go = StartingScreenScene.Make("AxelUnlockEvent", typeof(Animator));
        go.tag = "SpecialEvent";
        go.transform.position = position;
        var breakCollider = go.AddComponent<BoxCollider2D>();
        breakCollider.isTrigger = true;
        breakCollider.enabled = false;
        AxelUnlockEvent unlock = go.AddComponent<AxelUnlockEvent>();
        unlock.animator = go.GetComponent<Animator>();
        unlock.breakCollider = breakCollider;
        unlock.noPassCollider = StartingScreenScene.Child(go, "NoPass", typeof(BoxCollider2D));
        return unlock;
    }

    /// <summary>
    /// The hero thrusts the chisel (its weapon effect prefab) at a spot once: press and release attack with the
    /// pointer there; when the thrust's swing is over it goes, as its animation ends it.
    /// </summary>
    public static void Swing(StageScene stage, Vector3 spot)
    {
        CharacterAttack attack = stage.Player.GetComponent<CharacterAttack>();
        attack.currentWeapon.weaponEffect = HeroScene.ChiselThrust;
        HeroScene.PointMouseAt(spot);
        attack.OnAttack(HeroScene.Press());
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        attack.OnAttack(HeroScene.Release());
        foreach (ChiselDamageCollider thrust in Object.FindObjectsOfType<ChiselDamageCollider>()) Object.Destroy(thrust.gameObject);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>What the animator does at an animation event: calls the named method on the object.</summary>
    public static void AnimationEvent(Component target, string method) => target.gameObject.SendMessage(method);

    static GameObject EnemyTemplate(string name, string layer) => Enemy(Template(name), layer);

    static GameObject Enemy(GameObject go, string layer)
    {
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<EnemyStatus>();
        go.AddComponent<EnemyMovement>();
        go.AddComponent<EnemyHealthManager>();
        go.AddComponent<EnemyStatusEffectManager>();
        StartingScreenScene.Child(go, "HitEffects", typeof(EnemyHitEffectHandler));
        return go;
    }

    static GameObject HealthBarPrefab()
    {
        GameObject go = Template("AreaBossHealthBar");
        StageScene.Wire(go.AddComponent<AreaBossHealthBar>());
        return go;
    }

    static EnemyStats Stats(int health, float speed, bool isBoss)
    {
        EnemyStats stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.health = health;
        stats.movingSpeed = speed;
        stats.isBoss = isBoss;
        return stats;
    }

    /// <summary>
    /// A prefab: active itself (so its clones wake), kept under an inactive holder so the template itself
    /// never runs and is not found in the scene.
    /// </summary>
    static GameObject Template(string name)
    {
        var holder = new GameObject(name + "Asset");
        holder.SetActive(false);
        return StartingScreenScene.Child(holder, name);
    }
}
