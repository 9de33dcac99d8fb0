// Builds what the class kits (job 46) run through: a stage with the chosen hero spawned from its prefab asset
// (StageScene), and the kit's own prefabs (statues, trees, vials...) made as inactive templates in code, as the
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

    /// <summary>A sculpt impact: the debris blast with its three level colliders.</summary>
    public static GameObject SculptImpactPrefab()
    {
        GameObject go = Prefab("SculptImpact", typeof(Animator));
        SculptImpact impact = go.AddComponent<SculptImpact>();
        impact.animator = go.GetComponent<Animator>();
        impact.skillDamageColliderLevel1 = StartingScreenScene.Child(go, "Level1", typeof(SculptImpactDamageCollider)).GetComponent<SculptImpactDamageCollider>();
        impact.skillDamageColliderLevel2 = StartingScreenScene.Child(go, "Level2", typeof(SculptImpactDamageCollider)).GetComponent<SculptImpactDamageCollider>();
        impact.skillDamageColliderLevel3 = StartingScreenScene.Child(go, "Level3", typeof(SculptImpactDamageCollider)).GetComponent<SculptImpactDamageCollider>();
        return go;
    }

    /// <summary>Fills a statue's shared parts: completion indicator (one sprite per sculpt count), animator, hit effect, impact.</summary>
    public static T Statue<T>(GameObject go) where T : SculptorStatue
    {
        go.tag = "Statue";
        T statue = go.AddComponent<T>();
        statue.animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        statue.completionUI = StartingScreenScene.Child(go, "CompletionUI", typeof(SpriteRenderer), typeof(StatueCompletionUI)).GetComponent<StatueCompletionUI>();
        statue.completionUI.spriteRenderer = statue.completionUI.GetComponent<SpriteRenderer>();
        for (int i = 0; i < 6; i++)
        {
            statue.completionUI.threeHitHolderSprites.Add(null);
            statue.completionUI.fiveHitHolderSprites.Add(null);
        }
        statue.sculptHitEffectSpawnPoint = StartingScreenScene.Child(go, "HitEffectPoint").transform;
        statue.sculptHitEffect = Prefab("SculptHitEffect");
        statue.impactPrefab = SculptImpactPrefab();
        return statue;
    }
}
