// Test data and setup for the village systems inside a stage (food, elixirs, blessings, permanent buffs).
// The recipes, elixirs and statues are the shipped entries of the game's three databases in src/Resources.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StageSystemsScene
{
    static SaveStateManager Save => SaveStateManager.instance;

    public static FoodRecipeDatabase Foods => Resources.Load<FoodRecipeDatabase>("FoodSystem/FoodRecipeDatabase");
    public static ElixirDatabase Elixirs => Resources.Load<ElixirDatabase>("ElixirSystem/ElixirDatabase");
    public static BlessingStatueDatabase Statues => Resources.Load<BlessingStatueDatabase>("BlessingSystem/BlessingStatueDatabase");

    /// <summary>The shipped recipe of kind T.</summary>
    public static T Recipe<T>() where T : FoodRecipe => Foods.foodRecipes.OfType<T>().Single();

    /// <summary>The shipped elixir holding the elixir skill of kind T.</summary>
    public static Elixir ElixirWith<T>() where T : ElixirSkill => Elixirs.elixirs.Single(e => e.elixirSkills.OfType<T>().Any());

    /// <summary>The shipped statue of kind T.</summary>
    public static T Statue<T>() where T : BlessingStatue => Statues.blessingStatues.OfType<T>().Single();

    /// <summary>The HUD's passive-skill row prefab (kept out of play under an inactive holder), which a learned passive clones.</summary>
    public static void GivePassiveSkillRow(GameplayUIManager ui)
    {
        var holder = new GameObject("PassiveSkillUIPrefab");
        holder.SetActive(false);
        PassiveSkillUI row = StageScene.Part<PassiveSkillUI>(holder, "PassiveSkillUI");
        ui.passiveSkillsUIManager.passiveSkillUIPrefab = row.gameObject;
        ui.passiveSkillsUIManager.passiveSkillsPanel = ui.passiveSkillsUIManager.transform;
    }

    /// <summary>As the restaurant's menu does on close: one plate per recipe (null = empty plate), saved.</summary>
    public static void PlateRecipes(params FoodRecipe[] plates)
    {
        Save.UnlockFoodSystem();
        Save.SaveAmountOfUnlockedFoodSlots(plates.Length);
        var slots = new List<FoodSystemSlot>();
        foreach (FoodRecipe recipe in plates)
        {
            FoodSystemSlot slot = new GameObject("Plate").AddComponent<FoodSystemSlot>();
            slot.foodRecipe = recipe;
            slots.Add(slot);
        }
        Save.SaveSelectedFoodRecipesState(slots);
    }

    /// <summary>As the laboratory's menu does on close.</summary>
    public static void ShelveElixirs(params Elixir[] elixirs)
    {
        Save.UnlockElixirSystem();
        Save.SaveAmountOfUnlockedElixirSlots(elixirs.Length);
        var slots = new List<ElixirSystemSlot>();
        foreach (Elixir elixir in elixirs)
        {
            ElixirSystemSlot slot = new GameObject("Shelf").AddComponent<ElixirSystemSlot>();
            slot.elixir = elixir;
            slots.Add(slot);
        }
        Save.SaveSelectedElixirsState(slots);
    }

    /// <summary>As the gallery's menu does on close; GameplayManager.Start then loads them (the next frame).</summary>
    public static void DisplayStatues(params BlessingStatue[] statues)
    {
        Save.UnlockBlessingSystem();
        Save.SaveAmountOfUnlockedStatuesSlots(statues.Length);
        var slots = new List<BlessingSystemSlot>();
        foreach (BlessingStatue statue in statues)
        {
            BlessingSystemSlot slot = new GameObject("Pedestal").AddComponent<BlessingSystemSlot>();
            slot.blessingStatue = statue;
            slots.Add(slot);
        }
        Save.SaveSelectedBlessingStatuesState(slots);
    }

    /// <summary>
    /// The persistent managers, then <paramref name="village"/> (what the village left in the save), then a Sculptor's
    /// stage entered (the persistent managers' Start runs first in that frame, as they were made first).
    /// </summary>
    public static StageScene EnterStage(System.Action village = null, int waveEnemies = 2)
    {
        StartingScreenScene.BuildPersistentManagers();
        village?.Invoke();
        StageScene.Choose(CharacterClass.Sculptor);
        return StageScene.Enter(waveEnemies: waveEnemies);
    }
}
