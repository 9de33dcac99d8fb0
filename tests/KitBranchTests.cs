// Branches of the class kits that the first kit tests leave untested (outcome rolls and their
// passives, the boat dash, the alchemist's debuff combinations, weapon breaking, serve variants, thread cutting).
using UnityEngine;
using Xunit;
using static HeroScene;

/// <summary>
/// Each test enters a stage with one hero class and drives that kit through the hero's own
/// components. Helper methods stand in for input, mouse aim and animation events. Each test then
/// checks that no script raised an exception before it checks the kit's results.
/// </summary>
public class KitBranchTests : GameTest
{
    /// <summary>
    /// Two enemies stand 6 units apart, so each pair of debuffs stays on its own enemy. Burn with
    /// bleeding must give only Curse, and poison with stun must give only Charged. The base debuffs
    /// deal no damage, so any health lost comes from the combination debuffs alone.
    /// </summary>
    [Fact]
    public void AlchemistsBurnMeetingBleedingCursesAndPoisonMeetingStunCharges()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Alchemist);
        ((Alchemist)stage.Player).LearnMaladyIntensifier();
        // StandingEnemies steps one frame before returning, so both enemies are awake when the
        // debuffs are applied to them.
        Maligoo[] enemies = KitBranchScene.StandingEnemies(1000, new Vector3(-6f, 3f, 0f), new Vector3(-6f, -3f, 0f));

        enemies[0].ApplyStatusEffect(KitBranchScene.HarmlessDebuff<BurnDebuff>(3f));
        enemies[0].ApplyStatusEffect(KitBranchScene.HarmlessDebuff<BleedingDebuff>(3f));
        enemies[1].ApplyStatusEffect(KitBranchScene.HarmlessDebuff<PoisonDebuff>(3f));
        enemies[1].ApplyStatusEffect(KitBranchScene.Stun);

        Assert.True(enemies[0].IsAffectedByStatusEffect("Curse"));
        Assert.False(enemies[0].IsAffectedByStatusEffect("Charged"));
        Assert.True(enemies[1].IsAffectedByStatusEffect("Charged"));
        Assert.False(enemies[1].IsAffectedByStatusEffect("Curse"));
        Frames(11, 0.1f); // one tick of each combo debuff (5 a second, from the alchemist's assets)
        AssertNoScriptExceptions();
        // Each enemy goes from 1000 to 995. That 5 can only come from the combination debuff's
        // tick, because burn, bleeding and poison were set to deal nothing.
        Assert.Equal(995, Health(enemies[0]));
        Assert.Equal(995, Health(enemies[1]));
    }

    /// <summary>
    /// Every roll is weighted to a boot. This test checks that the lucky charm turns only the
    /// fourth harpoon into a plain hit.
    /// </summary>
    [Fact]
    public void FishermansLuckyCharmTurnsTheFourthBootHarpoonIntoAPlainHit()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();
        // Instantiate adds a copy of the listed passive, so the entry in characterSkills is left
        // as it was.
        skills.AddNewSkill(Object.Instantiate(skills.characterSkills.Find(s => s.skillName == "LuckyCharm"))); // his shipped passive
        // The weights are in the order boot, plain, good bait, perfect bait. These are the four
        // outcomes the helper's roll uses.
        HarpoonThrow harpoons = KitBranchScene.HarpoonThrow(1f, 0f, 0f, 0f); // every roll is a boot
        fisherman.GetSkill(harpoons);
        // The enemy stands 1.5 units to the right, on the line of the Vector3.right throws.
        Enemy enemy = KitBranchScene.StandingEnemies(100, fisherman.transform.position + new Vector3(1.5f, 0f, 0f))[0];

        for (int i = 0; i < 4; i++)
            harpoons.ApplySkillEffect(fisherman.transform.position, Vector3.right, fisherman.transform, 0f);
        Frames(20);

        AssertNoScriptExceptions();
        HarpoonProjectile[] thrown = Object.FindObjectsOfType<HarpoonProjectile>();
        Assert.Equal(4, thrown.Length);
        // Three boots break on the enemy; the charm makes the fourth roll a plain harpoon that flies on.
        Assert.Equal(new[] { 0f, 0f, 0f, 1f }, System.Array.ConvertAll(thrown, h => h.animator.GetFloat("outcomeIndex")));
        Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(thrown, h => h.animator.GetCurrentAnimatorStateInfo(0).IsName("Break")));
        // Four harpoons together take the enemy from 100 to 60, a loss of 40.
        Assert.Equal(60, Health(enemy));
        Assert.Equal(4, harpoons.GetCurrentNumberOfUses());
    }

    [Fact]
    public void FishermansBlessingOfTheSeaWeighsTheGoodBaitThatHitsDouble()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();
        skills.AddNewSkill(Object.Instantiate(skills.characterSkills.Find(s => s.skillName == "BlessingOfTheSea"))); // his shipped passive
        // With all four weights at zero, only the weight the blessing adds can decide the roll.
        HarpoonThrow harpoons = KitBranchScene.HarpoonThrow(0f, 0f, 0f, 0f); // only the blessing's great weight
        fisherman.GetSkill(harpoons);
        Enemy enemy = KitBranchScene.StandingEnemies(100, fisherman.transform.position + new Vector3(1.5f, 0f, 0f))[0];

        harpoons.ApplySkillEffect(fisherman.transform.position, Vector3.right, fisherman.transform, 0f);
        Frames(20);

        AssertNoScriptExceptions();
        HarpoonProjectile harpoon = Object.FindObjectOfType<HarpoonProjectile>();
        Assert.Equal((float)HarpoonOutcome.GOOD_BAIT, harpoon.animator.GetFloat("outcomeIndex"));
        Assert.False(harpoon.animator.GetCurrentAnimatorStateInfo(0).IsName("Break"));
        Assert.Equal(80, Health(enemy)); // twice the skill's 10
        Assert.Equal(new System.Collections.Generic.List<float> { 0f, 0f, 0f, 0f }, harpoons.outcomeChances); // the bonus is per roll
    }

    /// <summary>
    /// The shark comes out during the ApplySkillEffect call itself. The dash and the buff then run
    /// out over two separate stretches of frames.
    /// </summary>
    [Fact]
    public void FishermansBoatVoyageDashesThroughAnEnemyAndAFailedRollBringsASharkThatLeavesWithTheBoat()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        BoatVoyage boat = KitBranchScene.BoatVoyage(buffDuration: 2f, 1f, 0f, 0f, 0f); // every roll fails: the shark
        fisherman.GetSkill(boat);
        Vector3 start = fisherman.transform.position;
        Enemy enemy = KitBranchScene.StandingEnemies(100, start + new Vector3(1.5f, 0f, 0f))[0];
        // The speed is read before the buff, so the speed can be checked to rise during the boat
        // ride and then return to this value.
        float speed = fisherman.currentStats.movingSpeed;
        fisherman.currentStats.critChance = 0f; // the dash hits with his crit chance: no crits here
        Animator animator = fisherman.GetComponent<Animator>();

        boat.ApplySkillEffect(start, Vector3.right, fisherman.transform, 0f);
        BoatVoyageShark shark = Object.FindObjectOfType<BoatVoyageShark>();
        Assert.NotNull(shark);
        Assert.Equal(10, shark.enemyDamageCollider.damageOnEnemies);
        Assert.Equal(1f, animator.GetFloat("isSharkActive"));
        Assert.True(fisherman.IsOnBoat());
        // The speed buff is active while he rides the boat.
        Assert.True(speed < fisherman.currentStats.movingSpeed);
        Frames(40); // the 0.5 s dash at 6 a second carries him 3 units right, through the enemy

        // The range allows for frame rounding around the expected 3 units.
        Assert.InRange(fisherman.transform.position.x - start.x, 2.8f, 3.1f);
        // The enemy goes from 100 to 90: one dash hit of 10, with crits turned off.
        Assert.Equal(90, Health(enemy));
        // The dash collider switches off when the dash ends, while he stays on the boat until the
        // buff runs out.
        Assert.False(fisherman.boatVoyageDashCollider.gameObject.activeSelf);
        Assert.True(fisherman.IsOnBoat());
        // Together with the 40 frames before, these frames must run past the buff's 2 s.
        Frames(90); // the buff's 2 s run out: the boat goes, and the shark with it

        AssertNoScriptExceptions();
        Assert.False(fisherman.IsOnBoat());
        Assert.True(fisherman.Playing("BoatStop"));
        Assert.Equal(0f, animator.GetFloat("isSharkActive"));
        Assert.True(shark.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Leave"));
        // Compared to 3 decimals, the speed must be back at the value saved before the buff.
        Assert.Equal(speed, fisherman.currentStats.movingSpeed, 3);
    }

    /// <summary>
    /// The forged spear's first thrust strikes the furnace, which sits 0.5 units ahead of the
    /// firing point. Later thrusts use up the spear's durability and it breaks.
    /// </summary>
    [Fact]
    public void BlacksmithsSpearStrikesAFacilityForItsElementAndBreaksAfterTheSwingThatSpendsItsLastDurability()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Blacksmith);
        Blacksmith smith = Assert.IsType<Blacksmith>(stage.Player);
        var attack = smith.GetComponent<BlacksmithCharacterAttack>();
        PointMouseAt(new Vector3(10f, 0f, 0f));
        KitBranchScene.Forge(smith, weaponID: 1);
        // The multiplier of 1.5 is what turns the spear's 15 into the burst's 23.
        BlacksmithFacility facility = KitBranchScene.Facility(smith.transform.Find("FiringPointHolder/FiringPoint").position + new Vector3(0.5f, 0f, 0f), 1.5f);

        // Press, one frame, release and the end of the animation make one complete thrust. This
        // first thrust brings the spear from 30 to 20.
        attack.OnAttack(Press());
        Frames(1);
        attack.OnAttack(Release());
        attack.FinishAttackAnimation();
        Frames(40); // the furnace's shot lands and bursts
        BurstAttack burst = Object.FindObjectOfType<BurstAttack>();
        Assert.NotNull(burst);
        Assert.Equal(23, burst.skillDamageCollider.damage); // the spear's 15 times 1.5, rounded up
        Assert.Equal(ElementalAugmentType.Fire, attack.GetCurrentElementalAugment());
        // A value of 1 on the animator's elementalAugment float goes with the fire augment just
        // asserted.
        Assert.Equal(1f, smith.GetComponent<Animator>().GetFloat("elementalAugment"));
        Assert.True(facility.animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"));

        for (int swing = 0; swing < 2; swing++) // 30 durability, 10 a thrust: the third thrust spends the last
        {
            Frames(70); // the spear's 1 s cooldown
            attack.OnAttack(Press());
            Frames(1);
            attack.OnAttack(Release());
            // The last swing's animation is left unfinished. This lets the next check see that the
            // spear is still held with 0 durability left.
            if (swing == 0) attack.FinishAttackAnimation();
        }
        Assert.NotNull(attack.currentWeapon); // the swing that spends the last durability plays out first
        attack.FinishAttackAnimation();

        AssertNoScriptExceptions();
        Assert.Null(attack.currentWeapon);
        Assert.Single(Object.FindObjectsOfType<WeaponBreakEffect>());
        // With the spear gone, the animator's weaponIndex drops back to 0. The stats manager
        // counts one broken weapon.
        Assert.Equal(0f, smith.GetComponent<Animator>().GetFloat("weaponIndex"));
        Assert.Equal(1, Assert.IsType<BlacksmithStageStatsManager>(StageStatsManager.instance).weaponsBroken);
    }

    /// <summary>
    /// Chopped, spiced and roasted make one savoury stack. Adding candied and frosted makes one
    /// sweet stack. Roasting again does not count a third stack, and with one of each,
    /// IsSavouryServe is false.
    /// </summary>
    [Fact]
    public void ChefsEnemyCountsOnceSavouryAndOnceSweetAndATieServesSweet()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Chef);
        Chef chef = Assert.IsType<Chef>(stage.Player);
        Maligoo enemy = KitBranchScene.StandingEnemies(100, new Vector3(-8f, 0f, 0f))[0];

        // A copy of the chef's chopped debuff is applied, so his own field is not the instance
        // that goes onto the enemy.
        enemy.ApplyStatusEffect(Object.Instantiate(chef.choppedDebuff));
        enemy.ApplyStatusEffect(KitChefScene.Spiced);
        enemy.ApplyStatusEffect(KitChefScene.Roasted);
        // There is one stack, and it is savoury, once the savoury set is complete.
        Assert.Equal(1, ServeCheckManager.instance.GetAmountOfStacks());
        Assert.True(ServeCheckManager.instance.IsSavouryServe());
        enemy.ApplyStatusEffect(KitChefScene.Candied);
        enemy.ApplyStatusEffect(KitChefScene.Frosted); // chopped, candied, frosted: sweet
        enemy.ApplyStatusEffect(KitChefScene.Roasted); // savoury again: already counted

        AssertNoScriptExceptions();
        Assert.Equal(2, ServeCheckManager.instance.GetAmountOfStacks());
        Assert.False(ServeCheckManager.instance.IsSavouryServe());
        // The serve counter in the UI shows the same count of 2 as the manager.
        Assert.Equal("2", Object.FindObjectOfType<ServableAmountUI>().amountText.text);
        Assert.Equal(2, Assert.IsType<ChefStageStatsManager>(StageStatsManager.instance).bistroStacksCollected);
    }

    /// <summary>
    /// Two dashes, at x = -3 and x = 3, leave two needles on the ground. The thread between them is
    /// cut and hurts an enemy standing on it. Afterwards only the thread to the seamstress remains.
    /// </summary>
    [Fact]
    public void SeamstressesThreadBetweenTwoNeedlesIsCutAndHurtsTheEnemyOnItThenLeavesBothNeedles()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Seamstress);
        Seamstress seamstress = Assert.IsType<Seamstress>(stage.Player);
        var dash = new UnityEngine.InputSystem.InputAction.CallbackContext(UnityEngine.InputSystem.InputActionPhase.Performed, 0f);
        seamstress.transform.position = new Vector3(-3f, 0f, 0f);
        seamstress.OnDash(dash);
        Frames(180);
        seamstress.transform.position = new Vector3(3f, 0f, 0f);
        seamstress.OnDash(dash);
        Frames(30);
        seamstress.transform.position = new Vector3(2.6f, 1f, 0f); // above the second needle: her own thread runs steeply down to it
        Frames(2);
        GroundNeedle[] needles = Object.FindObjectsOfType<GroundNeedle>();
        // The needle holding two threads is the one both threads meet at. Index 1 is taken as the
        // thread between the needles, and the other thread is hers.
        ConnectingThread between = System.Array.Find(needles, n => n.threads.Count == 2).threads[1];
        // The enemy stands at (1, 0), on the line between the needles at x = -3 and x = 3, so it
        // is on the cut thread.
        Maligoo enemy = KitBranchScene.StandingEnemies(100, new Vector3(1f, 0f, 0f))[0];

        HeroScene.PointMouseAt(new Vector3(0.1f, -3.17f, 0f)); // the scissors point down-left, across the thread between the needles
        KitBranchScene.Cut(seamstress, damage: 10);
        Frames(4); // the scissors turn to her aim on their first frame
        Assert.True(between.animator.GetCurrentAnimatorStateInfo(0).IsName("Cut"));
        Assert.Equal(80, Health(enemy)); // the cut thread hits for twice the cut's damage
        // The event is sent with SendMessage, as the animator would call it. One frame then
        // passes, because Unity's Destroy only takes effect at the end of the current frame.
        KitCraftScene.AnimationEvent(between, "CutAnimationFinished");
        Frames(1);

        AssertNoScriptExceptions();
        Assert.DoesNotContain(between, Object.FindObjectsOfType<ConnectingThread>());
        // The cut thread must be gone from the scene and also from the thread lists of both
        // needles.
        Assert.All(needles, n => Assert.DoesNotContain(between, n.threads));
        Assert.Single(Object.FindObjectsOfType<ConnectingThread>()); // hers remains
        // The seamstress's stats manager counts exactly one cut thread.
        Assert.Equal(1, Assert.IsType<SeamstressStageStatsManager>(StageStatsManager.instance).threadsCut);
    }
}
