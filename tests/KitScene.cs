// Builds what the class kits run through: a stage with the chosen hero spawned from its prefab asset
// (StageScene), and the kit's own prefabs (trees, vials...) made as inactive templates in code, as the
// game's prefab assets would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class KitScene
{
    /// <summary>The persistent managers, the chosen hero and a stage with no wave enemies yet: the hero is spawned.</summary>
    public static StageScene EnterStage(CharacterClass hero)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(hero);
        StageScene stage = StageScene.Enter(waveEnemies: 1, spawnInterval: 1000f);
        Xunit.Assert.Empty(EngineLoop.Exceptions);
        return stage;
    }

    /// <summary>
    /// A prefab template carrying the given components: active itself (so its clones wake), kept under an
    /// inactive holder so the template never runs or is found in the scene.
    /// </summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var holder = new GameObject(name + "Asset");
        holder.SetActive(false);
        return StartingScreenScene.Child(holder, name, components);
    }
}
