// Helpers for the gathering heroes' kits (Fisherman, Lumberjack): the basic attack driven as PlayerInput
// would (press, hold, release with the pointer on a spot), and the save's record of caught fish.
using System.Reflection;
using UnityEngine;

public static class KitGatherScene
{
    /// <summary>Points at a spot, presses attack, holds it for the given frames (at least one) and releases.</summary>
    public static void Attack(Character hero, Vector3 spot, int heldFrames = 1)
    {
        CharacterAttack attack = hero.GetComponent<CharacterAttack>();
        HeroScene.PointMouseAt(spot);
        attack.OnAttack(HeroScene.Press());
        for (int i = 0; i < heldFrames; i++) EngineLoop.Step(1f / 60f);
        attack.OnAttack(HeroScene.Release());
    }

    /// <summary>Whether the save records this fish as caught (the fish journal's "Fish" entries).</summary>
    public static bool IsFishSaved(FishType fish)
    {
        var state = (SaveState)typeof(SaveStateManager).GetField("saveState", BindingFlags.NonPublic | BindingFlags.Instance)
                                                       .GetValue(SaveStateManager.instance);
        return state.savedPlayerData.ContainsKey("Fish") && state.savedPlayerData["Fish"].ContainsKey(fish.ToString());
    }
}
