/*
 * Each test builds a small stage with one enemy walking toward the player and puts effect assets
 * on it, some with changed strengths. It then advances frames of 0.1 s and checks health, speed,
 * position, animator speed and status flags. Several tests work through the timing of effect ticks
 * and expiry. The last test checks that a charging enemy keeps the target it locked on to, with
 * its dash started by triggering the animation event by hand.
 */
using UnityEngine;
using Xunit;

/// <summary>Status effects on enemies, run by EnemyStatusEffectManager each frame.</summary>
public class StatusEffectEnemyTests : GameTest
{
    /// <summary>
    /// The player stands at x = 6 and the enemy at x = -4, so the enemy walks toward +x. A bare
    /// Character stands in for the player unless one is passed. One frame is run after activation
    /// so that components start before the test acts.
    /// </summary>
    static Maligoo Stage(int health = 100, float speed = 2f, CharacterClass chosenClass = CharacterClass.Farmer, Character player = null)
    {
        player = player ?? new GameObject("Player").AddComponent<Character>();
        EnemyScene.BuildStage(chosenClass, player, new Vector3(6f, 0f, 0f));
        Maligoo enemy = EnemyScene.MakeMaligoo(health, speed, new Vector3(-4f, 0f, 0f));
        StartingScreenScene.Activate();
        Frames(1);
        return enemy;
    }

    /// <summary>
    /// Reads health straight from the health manager.
    /// </summary>
    static int Health(Enemy enemy) => enemy.GetComponent<EnemyHealthManager>().currentHealth;

    [Fact]
    public void BurnHurtsTheEnemyEverySecondUntilItEnds()
    {
        Maligoo enemy = Stage();
        BurnDebuff burn = EnemyScene.Effect<BurnDebuff>("CharacterData/Alchemist/BurnDebuff", 3.5f);
        burn.damage = 10;
        burn.damageInterval = 1f;

        enemy.ApplyStatusEffect(burn);
        // After 2 s, ticks at 1 s and 2 s have done 20 damage, leaving 80.
        Frames(20, 0.1f);
        Assert.Equal(80, Health(enemy));
        Assert.True(enemy.IsAffectedByStatusEffect("Burn"));

        Frames(20, 0.1f);
        // By 4 s, the tick at 3 s has brought health to 70, and the 3.5 s effect has ended before
        // a fourth tick.
        Assert.Equal(70, Health(enemy));
        Assert.False(enemy.IsAffectedByStatusEffect("Burn"));

        Frames(20, 0.1f);
        // Health stays at 70, so no tick lands after the effect ends.
        Assert.Equal(70, Health(enemy));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SlowHalvesTheEnemysSpeedWhileItLasts()
    {
        Maligoo enemy = Stage(speed: 2f);
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        SlowDebuff slow = EnemyScene.Effect<SlowDebuff>("CharacterData/Chef/SlowDebuff", 2f);
        slow.slowMultiplier = 0.5f;

        enemy.ApplyStatusEffect(slow);
        Frames(15, 0.1f);
        // 1.5 s in, the speed is 2 × 0.5 = 1, and the body's velocity matches it.
        Assert.Equal(1f, enemy.GetEnemyMovingSpeed(), 3);
        Assert.Equal(1f, body.velocity.magnitude, 2);

        Frames(15, 0.1f);
        Assert.False(enemy.IsAffectedByStatusEffect("Slow"));
        // By 3 s, the 2 s slow has ended and the full speed of 2 is back.
        Assert.Equal(2f, enemy.GetEnemyMovingSpeed(), 3);
        Assert.Equal(2f, body.velocity.magnitude, 2);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FreezeStopsAWalkingEnemyAndItsAnimationUntilItThaws()
    {
        Maligoo enemy = Stage();
        Frames(5, 0.1f);
        // Five frames give the enemy time to start walking before it is frozen.
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f);

        enemy.ApplyStatusEffect(EnemyScene.Effect<FreezeDebuff>("CharacterData/Chef/FreezeDebuff", 1f));
        Vector3 frozenAt = enemy.transform.position;
        Frames(9, 0.1f);
        // 0.9 s into the 1 s freeze, the enemy has not moved and its animator is stopped.
        Assert.Equal(frozenAt, enemy.transform.position);
        Assert.Equal(0f, enemy.GetComponent<Animator>().speed);

        Frames(5, 0.1f);
        Assert.False(enemy.IsAffectedByStatusEffect("Freeze"));
        Assert.Equal(1f, enemy.GetComponent<Animator>().speed);
        // By 1.4 s it has thawed and walked on toward +x.
        Assert.True(enemy.transform.position.x > frozenAt.x);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SleepHoldsTheEnemyThroughBurnTicksUntilAWeaponHitWakesIt()
    {
        Maligoo enemy = Stage();
        EnemyStatus status = enemy.GetComponent<EnemyStatus>();
        BurnDebuff burn = EnemyScene.Effect<BurnDebuff>("CharacterData/Alchemist/BurnDebuff", 5f);
        burn.damage = 10;
        enemy.ApplyStatusEffect(EnemyScene.Effect<SleepDebuff>("CharacterData/Farmer/SleepDebuff"));
        enemy.ApplyStatusEffect(burn);

        Vector3 sleptAt = enemy.transform.position;
        Frames(15, 0.1f);
        // In 1.5 s, one burn tick of 10 lands and takes health from 100 to 90, while the enemy
        // stays asleep and in place.
        Assert.Equal(90, Health(enemy));
        Assert.True(enemy.IsAffectedByStatusEffect("Sleep"));
        Assert.True(status.cannotAttack);
        Assert.Equal(sleptAt, enemy.transform.position);

        // A 5 damage hit that passes a hit-effect prefab wakes the enemy; the burn ticks above did
        // not.
        enemy.DoDamageToEnemy(5, 0f, enemy.transform.position, false, EnemyScene.MakeHitEffectPrefab(), false, 0);
        Frames(3, 0.1f);
        // The hit takes health from 90 to 85 within these 0.3 s.
        Assert.Equal(85, Health(enemy));
        Assert.False(enemy.IsAffectedByStatusEffect("Sleep"));
        Assert.False(status.isImmobilized);
        Assert.False(status.cannotAttack);
        // Awake again, the enemy starts walking toward +x.
        Assert.True(enemy.transform.position.x > sleptAt.x);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AlchemistsBurnAndPoisonTogetherIgniteTheEnemy()
    {
        GameObject playerObject = new GameObject("Alchemist");
        playerObject.SetActive(false); // stands in for the spawned character; only its skill state is read
        Alchemist alchemist = playerObject.AddComponent<Alchemist>();
        // This skill is what makes burn plus poison set off ignite.
        alchemist.LearnMaladyIntensifier();
        alchemist.igniteDebuff = EnemyScene.Effect<IgniteDebuff>("CharacterData/Alchemist/IgniteDebuff", 3f);
        alchemist.igniteDebuff.damage = 80;
        Maligoo enemy = Stage(health: 1000, chosenClass: CharacterClass.Alchemist, player: alchemist);

        BurnDebuff burn = EnemyScene.Effect<BurnDebuff>("CharacterData/Alchemist/BurnDebuff", 3f);
        burn.damage = 10;
        PoisonDebuff poison = EnemyScene.Effect<PoisonDebuff>("CharacterData/Alchemist/PoisonDebuff", 3f);
        poison.healthPercentageDamage = 0.01f;
        enemy.ApplyStatusEffect(burn);
        Assert.False(enemy.IsAffectedByStatusEffect("Ignite"));
        enemy.ApplyStatusEffect(poison);
        // Ignite starts once poison joins burn on the enemy.
        Assert.True(enemy.IsAffectedByStatusEffect("Ignite"));

        // One second: burn 10, poison 1% of 1000, ignite 80.
        Frames(12, 0.1f);
        // In 1.2 s each effect ticks once: 10 burn + 1% of 1000 = 10 poison + 80 ignite = 100
        // damage, leaving 900.
        Assert.Equal(900, Health(enemy));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AChargerDashesAtThePlayerItLockedOnThoughThePlayerLeftItsRange()
    {
        Character player = new GameObject("Player", typeof(CircleCollider2D)).AddComponent<Character>();
        player.tag = "Player";
        EnemyScene.BuildStage(CharacterClass.Farmer, player, new Vector3(2f, 0f, 0f));
        ChargingEnemy enemy = EnemyScene.MakeCharger(attackRadius: 3f, attackMovementStrength: 8f, Vector3.zero);
        StartingScreenScene.Activate();
        // The player is 2 units away, inside the radius of 3.
        Frames(2); // the player is in its radius: the attack starts
        Assert.True(enemy.GetComponent<EnemyStatus>().isAttacking);

        player.transform.position = new Vector3(7f, 0f, 0f); // the player dodges out of range mid wind-up
        Frames(1);
        // The player is now 7 units away, outside the radius.
        Assert.False(enemy.GetComponent<EnemyAttackManager>().isTargetInRange);
        // The dash is started by hand, as its animation event would start it.
        BossScene.AnimationEvent(enemy, "ApplyAttackMovement");

        Vector2 velocity = enemy.GetComponent<Rigidbody2D>().velocity;
        // The dash has full strength 8 along +x, toward where the player stood when the attack
        // started.
        Assert.Equal(8f, velocity.x, 3);
        Assert.Equal(0f, velocity.y, 3);
        AssertNoScriptExceptions();
    }
}
