/*
 * Turns a landed net's outcome into a scatter of fish projectiles plus, for some outcomes, a
 * lingering creature. DefineParameters always spawns 3 plus the extra count of projectiles and
 * records the catch with the player; boot and scared-fish outcomes then destroy this object, while
 * turtle and siren keep it alive with a boosted damage collider and an animator branch. The turtle
 * follows a Bezier path once StartTurtleMovement is called, and the Finish methods play the stop
 * animation.
 */
using UnityEngine;
using BezierSolution;
using System.Collections.Generic;

public class FishingNetFish : MonoBehaviour
{
    public SkillDamageCollider sirenSkillDamageCollider;
    public SkillDamageCollider turtleSkillDamageCollider;
    public FishProjectile fishProjectilePrefab;
    public Animator animator;
    /// <summary>
    /// Indexed by FishingNetOutcome values, so each list needs an entry for every outcome.
    /// </summary>
    public List<int> amountOfFishPerOutcome = new List<int>();
    public List<FishSize> fishSizePerOutcome = new List<FishSize>();
    public BezierWalkerWithTime bezierCurve;
    public SleepDebuff sleepDebuff;
    public SoundEffectsManager soundEffectsManager;
    public float minFishRange;
    public float maxFishRange;
    private int damage;
    private float critChance;
    private bool isTurtleMoving;

    private void Update()
    {
        // Once set, the flag stays on, so the walker advances every frame from then on.
        if(isTurtleMoving)
            bezierCurve.Execute(Time.deltaTime);
    }

    public void DefineParameters(int outcomeIndex, int baseDamage, float _critChance, int extraAmountOfFish, bool otherFishOutcomesUnlocked)
    {
        damage = baseDamage;
        critChance = _critChance;
        int total = 3 + extraAmountOfFish;

        soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Fish_Spawn");

        Fisherman fisherman = StageManager.instance.player as Fisherman;
        // Boot outcomes throw boots, which FishProjectile gives damage 1 and its boot animation.
        if (outcomeIndex == (int)FishingNetOutcome.BOOT)
        {
            for(int i = 0; i < total; i++)
                SpawnFishProjectile(true, otherFishOutcomesUnlocked);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingNetOutcome.BOOT], fishSizePerOutcome[(int)FishingNetOutcome.BOOT]);
            
            Destroy(gameObject);
        }
        else if(outcomeIndex == (int) FishingNetOutcome.SCARED_FISH)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Fish_Spawn");
            for (int i = 0; i < total; i++)
                SpawnFishProjectile(false, otherFishOutcomesUnlocked);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingNetOutcome.SCARED_FISH], fishSizePerOutcome[(int)FishingNetOutcome.SCARED_FISH]);

            Destroy(gameObject);
        }
        else if(outcomeIndex == (int) FishingNetOutcome.TURTLE)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Fish_Spawn");
            for (int i = 0; i < total; i++)
                SpawnFishProjectile(false, otherFishOutcomesUnlocked);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingNetOutcome.TURTLE], fishSizePerOutcome[(int)FishingNetOutcome.TURTLE]);

            // The turtle hits for twice base damage and the siren below for three times, both
            // without knockback.
            turtleSkillDamageCollider.SetAttributes(baseDamage * 2, 0, critChance, true);
            animator.SetFloat("outcomeIndex", (float)outcomeIndex);
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Fish_Spawn");
            for (int i = 0; i < total; i++)
                SpawnFishProjectile(false, otherFishOutcomesUnlocked);

            // A coin flip picks the female or male animation and the matching Gender parameter, 0
            // or 1, for the song sound.
            float genderRand = Random.Range(0f, 1f);

            if (genderRand < 0.5)
            {
                animator.SetFloat("isFemale", 1.0f);
                soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Rodrigo/Shell_Sing", "Gender", 0);
            }
            else
                soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Rodrigo/Shell_Sing", "Gender", 1);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingNetOutcome.SIREN_SONG], fishSizePerOutcome[(int)FishingNetOutcome.SIREN_SONG]);

            sirenSkillDamageCollider.SetAttributes(baseDamage * 3, 0, critChance, true);

            // Replaces the field with a copy, so the debuff attached to this siren's collider is a
            // separate instance from the serialized one.
            sleepDebuff = Instantiate(sleepDebuff);
            sirenSkillDamageCollider.SetStatusEffect(sleepDebuff, 1f, true);
            animator.SetFloat("outcomeIndex", (float)outcomeIndex);
        }
    }

    private void SpawnFishProjectile(bool isBoot, bool otherFishOutcomesUnlocked)
    {
        FishProjectile fish = Instantiate(fishProjectilePrefab, transform.position, Quaternion.identity).GetComponent<FishProjectile>();

        float xRand = Random.Range(-1f, 1f);
        float yRand = Random.Range(-1f, 1f);
        // Any random vector gives a direction angle; the fish lands range units away along it,
        // with range drawn between minFishRange and maxFishRange.
        float angle = Mathf.Atan2(xRand, yRand) * 180 / Mathf.PI;
        float range = Random.Range(minFishRange, maxFishRange);
        Vector3 position = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        if (isBoot)
            fish.DefineParameters(position, 1, 0, critChance, true, otherFishOutcomesUnlocked);
        else
            fish.DefineParameters(position, damage, 0, critChance, false, otherFishOutcomesUnlocked);
    }

    public void FinishTurtleMovement()
    {
        animator.Play("Stop");
        // Only the turtle stops a loop sound here, since only StartTurtleMovement starts one.
        soundEffectsManager.StopLoopSound();
    }

    public void FinishSirenSong()
    {
        animator.Play("Stop");
    }

    public void StartTurtleMovement()
    {
        // Guards against starting the loop sound a second time when called again.
        if (isTurtleMoving) return;

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Rodrigo/Turtle_Spin");
        isTurtleMoving = true;
    }
}
