// Helpers for the Chef's kit tests: a Chef run whose level-up offers come from his
// shipped skill pool, and a still pack of wave enemies (tagged "Enemy", as the game's enemy prefabs are) for his
// knife and skills to prepare and his Serve to strike.
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public static class KitChefScene
{
    /// <summary>The ingredient debuffs his skills apply (CharacterData/Chef), as the game loads them.</summary>
    public static StatusEffect Spiced => Resources.Load<StatusEffect>("CharacterData/Chef/SpicedDebuff");
    public static RoastedDebuff Roasted => Resources.Load<RoastedDebuff>("CharacterData/Chef/RoastedDebuff");
    public static CandiedDebuff Candied => Resources.Load<CandiedDebuff>("CharacterData/Chef/CandiedDebuff");
    public static FrostedDebuff Frosted => Resources.Load<FrostedDebuff>("CharacterData/Chef/FrostedDebuff");

    static InputAction.CallbackContext Press() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    /// <summary>
    /// One level-up: the hero gains a level, its effect's animation opens the choice, and the offer with the
    /// skill's ID is taken (the offers are rerolled, as the town hall allows, until the skill is among them).
    /// Returns the offer taken.
    /// </summary>
    public static CharacterSkill TakeAtLevelUp(StageScene stage, LevelUpUIManager panel, int skillID)
    {
        Character hero = stage.Player;
        hero.IncreaseExperience(0, true);
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        HeroScene.FinishLevelUpClip(hero);
        EngineLoop.Step(1f / 60f);
        panel.FinishShowing();
        for (int reroll = 0; Offer(panel, skillID) < 0 && reroll < 20; reroll++)
        {
            hero.OnTurnPageLeftUI(Press());
            panel.FinishShowing();
        }
        int index = Offer(panel, skillID);
        Xunit.Assert.True(index >= 0, "skill " + skillID + " never offered");
        CharacterSkill offered = panel.chosenSkillsHolders[index].GetSkillInfo();
        panel.SelectSkill(index);
        hero.OnSelectUI(Press());
        panel.FinishHiding();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        return offered;
    }

    static int Offer(LevelUpUIManager panel, int skillID) =>
        panel.chosenSkillsHolders.FindIndex(h => h.GetSkillInfo().skillID == skillID);

    /// <summary>A pack of wave enemies placed by the wave manager on one spot; they stand still and take no knockback.</summary>
    public static Maligoo[] Pack(StageScene stage, int count, Vector3 position, int health)
    {
        GameObject prefab = StageScene.MakeEnemyPrefab("Target", health, false);
        prefab.tag = "Enemy";
        EnemyStats stats = prefab.GetComponent<Maligoo>().enemyBaseStats;
        stats.movingSpeed = 0f;
        stats.isImmuneToKnockbacks = true;
        for (int i = 0; i < count; i++) stage.waves.SpawnNewEnemyAtLocation(prefab, position);
        EngineLoop.Step(1f / 60f);
        return Object.FindObjectsOfType<Maligoo>().Where(e => Vector3.Distance(e.transform.position, position) < 0.001f).ToArray();
    }
}
