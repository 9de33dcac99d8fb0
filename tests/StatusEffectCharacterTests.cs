/*
 * Enters a Sculptor stage and loads the shield buff asset. The test puts the shield on the hero,
 * lands one hit, and checks that health is unchanged and that the flag, the effect entry and the
 * spawned shield object are all gone.
 */
using UnityEngine;
using Xunit;

/// <summary>Status effects on the hero, run by CharacterStatusEffectManager.</summary>
public class StatusEffectCharacterTests : GameTest
{
    [Fact]
    public void ShieldTakesTheNextHitInsteadOfTheHeroAndBreaks()
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Sculptor);
        // A 60 s spawn interval keeps wave enemies from reaching the hero during the test.
        Character hero = StageScene.Enter(waveEnemies: 1, spawnInterval: 60f).Player;
        CharacterStatusEffectManager effects = hero.GetComponent<CharacterStatusEffectManager>();
        ShieldBuff shield = EnemyScene.Effect<ShieldBuff>("CharacterData/Sculptor/ShieldBuff");
        int health = hero.GetCurrentHealth();

        hero.ApplyStatusEffect(shield);
        Assert.True(effects.isShielded);
        Assert.NotNull(effects.GetApplyedStatusEffect("Shield"));
        Assert.NotNull(hero.transform.Find("Shield(Clone)"));

        hero.DoDamageToCharacter(1, hero.transform.position + Vector3.right);
        Frames(1);
        // Health has not dropped, so the 1 damage went into the shield.
        Assert.Equal(health, hero.GetCurrentHealth());
        Assert.False(effects.isShielded);
        Assert.Null(effects.GetApplyedStatusEffect("Shield"));
        // The shield visual was added as a child clone and goes away when the shield breaks.
        Assert.Null(hero.transform.Find("Shield(Clone)"));
        AssertNoScriptExceptions();
    }
}
