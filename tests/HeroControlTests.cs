using UnityEngine;
using Xunit;
using static HeroScene;

public class HeroControlTests : GameTest
{
    [Fact]
    public void GamepadAimsTheCrosshairWalksAndDodgesThenTheDodgeCoolsDown()
    {
        StageScene stage = Enter("Gamepad");
        Character hero = stage.Player;
        var status = stage.Part<CharacterStatus>();
        var skills = stage.Part<CharacterSkillManager>();

        // Right stick up: the crosshair orbits to 90 degrees above the hero.
        hero.OnAim(Press(new Vector2(0f, 1f)));
        Assert.Equal(90f, stage.manager.gamepadCrosshairHolder.transform.eulerAngles.z, 3);

        // Left stick right for half a second walks at the hero's moving speed.
        Vector3 start = hero.transform.position;
        stage.Part<CharacterMovement>().OnMove(Press(new Vector2(1f, 0f)));
        Frames(30);
        Assert.True(status.isMoving);
        float walked = hero.transform.position.x - start.x;
        Assert.Equal(hero.currentStats.movingSpeed * 0.5f, walked, 1);

        // Dodge: a burst at the dodge speed for the dodge's duration, then the dodge cools down.
        hero.OnDash(Press());
        Assert.True(status.isDashing);
        Assert.True(hero.Playing("Dodge"));
        Frames(15);
        Assert.False(status.isDashing);
        Assert.True(skills.dodgeSkill.isInCooldown);
        Assert.True(hero.transform.position.x - start.x - walked > skills.dodgeSkill.dodgeSpeed * 0.15f);
        hero.OnDash(Press());
        Assert.False(status.isDashing);

        Frames(130);
        Assert.False(skills.dodgeSkill.isInCooldown);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void HoldingAttackThrustsTheChiselAtThePointerUntilReleased()
    {
        StageScene stage = Enter();
        Character hero = stage.Player;
        var attack = stage.Part<CharacterAttack>();
        attack.currentWeapon.weaponEffect = ChiselThrust;
        hero.currentStats.critChance = 0f;
        Enemy enemy = stage.SpawnEnemy(hero.transform.position + new Vector3(1.2f, 0f, 0f));
        PointMouseAt(enemy.transform.position);

        attack.OnAttack(Press());
        Frames(2);
        Assert.Equal(90, Health(enemy));
        Assert.Equal("10", stage.manager.stageStatsManager.GetStageStatsUI().transform.Find("weaponDamageText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(hero.Playing("Attack1"));
        Assert.True(attack.currentWeapon.IsWeaponOnCooldown());

        // Still held: the next thrust comes once the 0.8 s cooldown has passed (the hit enemy was knocked back).
        Frames(50);
        Assert.Equal(2, Object.FindObjectsOfType<ChiselDamageCollider>().Length);

        attack.OnAttack(Release());
        Frames(120);
        Assert.Equal(2, Object.FindObjectsOfType<ChiselDamageCollider>().Length);
        AssertNoScriptExceptions();
    }
}
