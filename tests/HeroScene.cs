// Helpers for the hero-control tests (move, attack, skills, level-up, pause): enter a stage with the chosen
// hero (StageScene builds it), reach the hero's parts, and make input contexts as PlayerInput would.
using UnityEngine;
using UnityEngine.InputSystem;

public static class HeroScene
{
    /// <summary>Boots the persistent managers, chooses the hero and enters the stage (the hero spawns in Start).</summary>
    public static StageScene Enter(string controlScheme = "Keyboard&Mouse", CharacterClass hero = CharacterClass.Sculptor)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(hero);
        GameplayManager.instance.lastScreenControlScheme = controlScheme;
        // No waves get in the way: the wave enemy waits 100 s.
        return StageScene.Enter(waveEnemies: 1, spawnInterval: 100f);
    }

    public static InputAction.CallbackContext Press(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);
    public static InputAction.CallbackContext Release() => new InputAction.CallbackContext(InputActionPhase.Canceled);

    public static T Part<T>(this StageScene stage) where T : Component => stage.Player.GetComponent<T>();

    /// <summary>The Chisel's thrust (its weapon effect prefab: a trigger box ahead of the firing point).</summary>
    public static GameObject ChiselThrust => Resources.Load<GameObject>("Characters/Sculptor/ChiselThrust");

    /// <summary>A wave enemy (tagged as the enemy prefabs are) placed by the wave manager; it lives one frame later.</summary>
    public static Enemy SpawnEnemy(this StageScene stage, Vector3 position, int health = 100)
    {
        GameObject prefab = StageScene.MakeEnemyPrefab("Target", health, false);
        prefab.tag = "Enemy";
        stage.waves.SpawnNewEnemyAtLocation(prefab, position);
        EngineLoop.Step(1f / 60f);
        return Object.FindObjectOfType<Maligoo>();
    }

    public static int Health(Enemy enemy) => enemy.GetComponent<EnemyHealthManager>().currentHealth;

    /// <summary>Puts the mouse pointer over a world point (the stage camera's screen mapping).</summary>
    public static void PointMouseAt(Vector3 world)
    {
        Vector3 screen = Object.FindObjectOfType<Camera>(true).WorldToScreenPoint(world);
        Mouse.current.position.value = new Vector2(screen.x, screen.y);
    }
}
