/*
 * Drives a thrown fishing net through two phases: a timed flight to a target point, then a pull
 * back toward the player character once pulling is allowed and PullNet is called. DefineParameters
 * must run first; it copies the outcome weights, scales the net, sets both damage colliders and
 * computes the flight velocity. PullNet rolls the catch, Update can raise it during the pull, and
 * on arrival FixedUpdate spawns the catch, notifies the skill and destroys the net.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingNet : RandomOutcomePlayerObject
{
    public SkillDamageCollider skillDamageCollider;
    public GameObject pullingCollider;
    public SkillDamageCollider pullingSkillDamageCollider;
    public Animator animator;
    public Rigidbody2D rigidBody;
    public Transform pullDirectionTransform;
    public GameObject fishingNetFishPrefab;
    public SoundEffectsManager soundEffectsManager;
    public float pullingSpeed;
    public float thrownDuration;
    public GameObject destinationIndicator;
    public FishingLine fishingLine;
    public Transform lineConnectingPoint;

    private bool isGoingToDestination;
    private bool isPullingNet;
    protected Vector2 flyingSpeed;
    private float elapsedThrownTime;
    private Vector3 startPosition;
    private Vector3 destination;
    private int damage;
    private float knockback;
    private float critChance;
    private bool canPull;
    private float elapsedPullTime;
    private float timeToTurnOutcomeBetter;
    private int outcomeIndex;
    private Transform characterTransform;
    private ReelItIn netFishingSkill;
    private float skillSizeMultiplier;
    private int extraAmountOfFish;
    private bool otherFishOutcomesUnlocked;
    private bool canGetBetterOutcome;

    private ReelItIn skillRef;

    private void OnDestroy()
    {
        // Stops the pull loop sound started by PullNet and removes the landing marker, which was
        // detached from this object.
        soundEffectsManager.StopLoopSound();
        Destroy(destinationIndicator);
    }

    public void DefineParameters(Vector3 _destination, int _damage, float _weaponKnockback, float _critChance, List<float> _outcomeChances, bool _canGetBetterOutcome, float _timeToTurnOutcomeBetter,
        int _extraAmountOfFish, float _skillSizeMultiplier, ReelItIn _netFishingSkill, bool _otherFishOutcomesUnlocked, ReelItIn _skillRef)
    {
        canGetBetterOutcome = _canGetBetterOutcome;
        otherFishOutcomesUnlocked = _otherFishOutcomesUnlocked;

        destination = _destination;
        damage = _damage;
        knockback = _weaponKnockback;
        critChance = _critChance;

        // Appends value by value, so the bonuses DefineOutcome adds later change only this net's
        // list, not the caller's.
        for (int i = 0; i < _outcomeChances.Count; i++)
            outcomeChances.Add(_outcomeChances[i]);

        extraAmountOfFish = _extraAmountOfFish;

        skillSizeMultiplier = _skillSizeMultiplier;
        skillRef = _skillRef;

        transform.localScale *= skillSizeMultiplier;

        skillDamageCollider.SetAttributes(damage, knockback, critChance, true);
        // The pulling collider gets the same stats as the flight collider; PullNet switches it on.
        pullingSkillDamageCollider.SetAttributes(damage, knockback, critChance, true);

        Fisherman fisherman = StageManager.instance.player as Fisherman;
        characterTransform = fisherman.transform;
        fishingLine.DefineOriginPoint(fisherman.netLineConectingPoint, 0);
        fishingLine.transform.localScale /= skillSizeMultiplier;

        startPosition = transform.position;
        float x = destination.x - startPosition.x;
        float y = destination.y - startPosition.y;
        // Same constant-velocity flight as a thrown fish: displacement over thrownDuration, with a
        // snap to the destination when time is up.
        flyingSpeed = new Vector2(x / thrownDuration, y / thrownDuration);
        elapsedThrownTime = 0;
        isGoingToDestination = true;
        timeToTurnOutcomeBetter = _timeToTurnOutcomeBetter;
        netFishingSkill = _netFishingSkill;

        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;
    }

    private void Update()
    {
        // With the upgrade, the outcome climbs one step per timeToTurnOutcomeBetter seconds while
        // pulling, up to 2; e.g. with 1 s steps a 2.5 s pull starting at 0 ends at 2. An outcome
        // already at 2 or 3 stays.
        if(!isGoingToDestination && isPullingNet)
            if(canGetBetterOutcome && outcomeIndex < 2)
            {
                elapsedPullTime += Time.deltaTime;
                if(elapsedPullTime > timeToTurnOutcomeBetter)
                {
                    elapsedPullTime = 0;
                    outcomeIndex += 1;
                }
            }
    }

    private void FixedUpdate()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;

            if (elapsedThrownTime >= thrownDuration)
            {
                isGoingToDestination = false;
                destinationIndicator.gameObject.SetActive(false);
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;
            }
        }
        else
        {
            if (isPullingNet)
            {

                Vector3 direction = characterTransform.position - transform.position;
                // Turns the helper to face the character so its right axis points along the pull.
                pullDirectionTransform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
                transform.position = transform.position + pullingSpeed * Time.fixedDeltaTime * pullDirectionTransform.transform.right;

                // Within 0.1 units the net counts as arrived, and the fish spawn with the outcome
                // as it stands now, after any Update upgrades.
                if (Vector3.Distance(transform.position, characterTransform.position) < 0.1f)
                {
                    SpawnFish();
                    netFishingSkill.NotifyNetReachedCharacter();
                    Destroy(gameObject);
                }
            }
        }
    }

    public void PullNet()
    {
        // canPull is set only by CanPullNet and cleared here, so each net rolls its outcome and
        // starts pulling once.
        if (canPull)
        {
            (StageManager.instance.player).GetComponent<Animator>().Play("Skill", 0, 0f);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Rodrigo/Pull_Net");
            animator.Play("Move");
            pullingCollider.SetActive(true);
            outcomeIndex = DefineOutcome();
            canPull = false;
            isPullingNet = true;
        }
    }

    public bool CanNetBePulled()
    {
        return canPull;
    }

    public void SpawnFish()
    {
        GameObject fishObj = Instantiate(fishingNetFishPrefab, transform.position, Quaternion.identity);
        // Passes the final outcome, the net's damage and crit chance and the extra fish count,
        // which decide what FishingNetFish spawns.
        fishObj.GetComponent<FishingNetFish>().DefineParameters(outcomeIndex, damage, critChance, extraAmountOfFish, otherFishOutcomesUnlocked);
    }

    protected void CanPullNet()
    {
        canPull = true;
    }

    public void HideIndicator()
    {
        destinationIndicator.gameObject.SetActive(false);
    }

    public int DefineOutcome()
    {
        float totalChance = 0f;
        int chosenIndex = 0;
        Fisherman fisherman = StageManager.instance.player as Fisherman;

        // Bonuses are added straight into the weights at indices 2 and 3, so the list needs at
        // least four entries.
        if (fisherman.IsBlessingOfTheSeaLearned())
        {
            outcomeChances[2] += fisherman.GetBlessingOfTheSeaGreatBonus();
            outcomeChances[3] += fisherman.GetBlessingOfTheSeaPerfectBonus();
        }

        if(fisherman.IsFoodChainLearned())
        {
            outcomeChances[2] += fisherman.GetFoodChainBuff();
            outcomeChances[3] += fisherman.GetFoodChainPerfectBuff();
        }

        for (int i = 0; i < outcomeChances.Count; i++)
            totalChance += outcomeChances[i];

        // Same weighted roll as FishProjectile.DefineOutcome: the first bucket whose running sum
        // exceeds the random point wins.
        float randomPoint = UnityEngine.Random.Range(0f, totalChance);
        float chanceSum = 0f;

        for (int i = 0; i < outcomeChances.Count; i++)
        {
            chanceSum += outcomeChances[i];

            if (randomPoint < chanceSum)
            {
                chosenIndex = i;
                break;
            }
        }

        // Lucky Charm can turn a rolled 0 into 1; when it does not, its counter grows. Because
        // this is an else-if chain, an upgraded 0 does not raise the Food Chain buff as a rolled 1
        // would.
        if (chosenIndex == 0)
        {
            if (fisherman.IsLuckyCharmLearned())
            {
                if (fisherman.ShouldLuckyCharmActivate())
                    chosenIndex = 1;
                else
                    fisherman.IncreaseLuckyCharmCounter();
            }
        }
        else if (chosenIndex == 1)
        {
            // Food Chain grows on a 1 and resets on a 2 or higher.
            if(fisherman.IsFoodChainLearned())
                fisherman.IncreaseFoodChainBuff();
        }
        else if (chosenIndex == 2)
        {
            if (fisherman.IsFoodChainLearned())
                fisherman.ResetFoodChainBuff();

        }
        else if (fisherman.IsFoodChainLearned())
            fisherman.ResetFoodChainBuff();

        // The skill receives the outcome after Lucky Charm but before any upgrade Update makes
        // during the pull.
        skillRef.CheckPassionateFishing(chosenIndex);       

        return chosenIndex;
    }
}
