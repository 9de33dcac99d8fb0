// Builds the part of a stage scene that an enemy's status effects and hits run through: the persistent
// managers, the main camera, the stage's StageManager and StageStatsManager, a player to walk to, and enemies
// made as their prefab would be (a Maligoo: the plainest walker).
using TMPro;
using UnityEngine;

public static class EnemyScene
{
    /// <summary>
    /// The stage's managers. StageManager is registered (its Awake adds the hit-effect pooler and the
    /// food and elixir managers) but disabled, so the stage start (character spawn, waves, HUD) does not
    /// run; the player is whatever object the test gives it, placed at playerPosition.
    /// </summary>
    public static StageManager BuildStage(CharacterClass chosenClass, Character player, Vector3 playerPosition)
    {
        StartingScreenScene.BuildPersistentManagers();
        GameplayManager.instance.SetChosenClass(chosenClass);
        StartingScreenScene.BuildCameraAndCanvas();

        GameObject stageObject = StartingScreenScene.Make("StageManager", typeof(StageManager), typeof(StageStatsManager));
        StageManager stage = stageObject.GetComponent<StageManager>();
        stage.enabled = false;
        stage.stageStatsManager = stageObject.GetComponent<StageStatsManager>();
        stage.player = player;
        player.transform.position = playerPosition;
        return stage;
    }

    /// <summary>A Maligoo with its prefab's components; Activate wakes it (InitializeEnemy).</summary>
    public static Maligoo MakeMaligoo(int health, float movingSpeed, Vector3 position)
    {
        EnemyStats stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.health = health;
        stats.movingSpeed = movingSpeed;

        GameObject go = StartingScreenScene.Make("Maligoo", typeof(Rigidbody2D), typeof(Animator), typeof(EnemyStatus),
            typeof(EnemyMovement), typeof(EnemyHealthManager), typeof(EnemyStatusEffectManager));
        go.tag = "Enemy";
        go.transform.position = position;
        StartingScreenScene.Child(go, "HitEffectHandler", typeof(EnemyHitEffectHandler));
        Maligoo enemy = go.AddComponent<Maligoo>();
        enemy.enemyBaseStats = stats;
        enemy.damagePopUpPrefab = MakeDamagePopUpPrefab();
        return enemy;
    }

    /// <summary>
    /// A ChargingEnemy with its prefab's components: its EnemyAttackManager, and on a child the trigger radius
    /// that hands it the player as its target while the player is inside.
    /// </summary>
    public static ChargingEnemy MakeCharger(float attackRadius, float attackMovementStrength, Vector3 position)
    {
        EnemyStats stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.health = 100;
        stats.movingSpeed = 2f;

        GameObject go = StartingScreenScene.Make("Charger", typeof(Rigidbody2D), typeof(Animator), typeof(EnemyStatus),
            typeof(EnemyMovement), typeof(EnemyHealthManager), typeof(EnemyStatusEffectManager), typeof(EnemyAttackManager));
        go.tag = "Enemy";
        go.transform.position = position;
        StartingScreenScene.Child(go, "HitEffectHandler", typeof(EnemyHitEffectHandler));
        EnemyAttackManager attack = go.GetComponent<EnemyAttackManager>();
        attack.attackMovementStrength = attackMovementStrength;
        GameObject radius = StartingScreenScene.Child(go, "AttackRadius", typeof(CircleCollider2D));
        radius.GetComponent<CircleCollider2D>().isTrigger = true;
        radius.GetComponent<CircleCollider2D>().radius = attackRadius;
        radius.AddComponent<EnemyAttackTargetRadius>().attackManager = attack;
        ChargingEnemy enemy = go.AddComponent<ChargingEnemy>();
        enemy.enemyBaseStats = stats;
        enemy.damagePopUpPrefab = MakeDamagePopUpPrefab();
        return enemy;
    }

    /// <summary>An inactive template, as a prefab is, for the damage number a hit shows.</summary>
    public static GameObject MakeDamagePopUpPrefab()
    {
        var prefab = new GameObject("DamagePopUp");
        prefab.SetActive(false);
        prefab.AddComponent<Animator>();
        DamagePopUp popUp = prefab.AddComponent<DamagePopUp>();
        popUp.damageText = StartingScreenScene.Child(prefab, "Text", typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        return prefab;
    }

    /// <summary>A weapon's hit effect prefab (an inactive template).</summary>
    public static GameObject MakeHitEffectPrefab()
    {
        var prefab = new GameObject("HitEffect");
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>A shipped status effect asset (src/Resources), cloned as the skills clone it, with the given duration (none at 0).</summary>
    public static T Effect<T>(string path, float duration = 0f) where T : StatusEffect
    {
        T effect = Object.Instantiate(Resources.Load<T>(path));
        effect.hasDuration = duration > 0f;
        effect.effectDuration = duration;
        return effect;
    }
}
