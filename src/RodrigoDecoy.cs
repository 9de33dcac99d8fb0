/*
 * A decoy placed by HereFishyFishy. DefineParameters copies the skill's settings, and Update then
 * fills a timer indicator until durationUntilFishShowsUp passes. At that point the decoy activates
 * its point effector, draws a weighted outcome and acts on it: Terrible spawns a maligboot
 * spawner, Bad or Great spawn barracudas or tiger sharks one by one, and any other index spawns a
 * kraken and removes the decoy. Each draw also adds to the Fisherman's caught-fish count and
 * reports the index back to the skill for Passionate Fishing. DestroyDecoy is ignored while fish
 * are still being spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class RodrigoDecoy : RandomOutcomePlayerObject
{
    public GameObject barracudaPrefab;
    public GameObject tigerSharkPrefab;

    public GameObject krakenPrefab;

    public GameObject maligBootSpawnerPrefab;

    /// <summary>
    /// Indexed by the drawn outcome index, so both lists need an entry for every index
    /// DefineOutcome can return.
    /// </summary>
    public List<int> amountOfFishPerOutcome = new List<int>();
    public List<FishSize> fishSizePerOutcome = new List<FishSize>();

    public SkillDurationIndicator timeForFishIndicator;

    /// <summary>
    /// Activated when the fish show up; a negative forceMagnitude makes a PointEffector2D attract
    /// rather than repel.
    /// </summary>
    public PointEffector2D pointEffector2D;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float durationUntilFishShowsUp;
    private float fishSpawnRange;
    private int fishAmount;
    private float fishSizeMultipler;
    private float krakenDuration;
    private int krakenTentacleAmount;

    /// <summary>
    /// Seconds between staggered fish spawns, counted on the same elapsedTime as the first phase.
    /// </summary>
    private float timeBetweenFish = 0.8f;

    private float elapsedTime;

    private int currentAmountOfFish;

    private bool fishSpawned;
    private bool isSpawningFish;

    private int outcomeIndex;

    private HereFishyFishy skillRef;
   


    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, List<float> _outcomeChances, float _durationUntilFishShowsUp, float _fishSpawnRange, int _fishAmount, float _fishSizeMultiplier, float _krakenDuration, int _krakenTentacleAmount,
         bool _shouldPullEnemies, HereFishyFishy _skillRef)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        // Copying gives the decoy its own weights, so the bonuses DefineOutcome adds never change
        // the skill's list or other decoys.
        for (int i = 0; i < _outcomeChances.Count; i++)
        {
            outcomeChances.Add(_outcomeChances[i]);
        }

        durationUntilFishShowsUp = _durationUntilFishShowsUp;
        fishSpawnRange = _fishSpawnRange;
        fishAmount = _fishAmount;
        fishSizeMultipler = _fishSizeMultiplier;

        krakenDuration = _krakenDuration;
        krakenTentacleAmount = _krakenTentacleAmount;

        skillRef = _skillRef;


        if (_shouldPullEnemies)
        {
            // At -4 the effector pulls enemies toward the decoy instead of using its prefab value.
            pointEffector2D.forceMagnitude = -4f;
        }
    }

    private void Update()
    {
        // Waiting phase: with durationUntilFishShowsUp 2, after 1 s the indicator shows 0.5.
        if (!fishSpawned)
        {
            elapsedTime += Time.deltaTime;

            timeForFishIndicator.UpdateIndicator(elapsedTime / durationUntilFishShowsUp);

            // Strictly greater, so this fires on the first frame after the duration; the timer
            // resets so the spawn phase counts from 0.
            if (elapsedTime > durationUntilFishShowsUp)
            {
                elapsedTime = 0f;
                fishSpawned = true;

                pointEffector2D.gameObject.SetActive(true);

                timeForFishIndicator.gameObject.SetActive(false);

                SpawnFish();
            }
        }
        else
        {
            // Stays idle unless SpawnFish started the staggered Bad or Great spawning.
            if (isSpawningFish)
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime > timeBetweenFish)
                {
                    elapsedTime = 0f;

                    if (outcomeIndex == (int)RodrigoFishingBarIndex.Bad)
                    {
                        SpawnBarracuda();
                    }
                    else if (outcomeIndex == (int)RodrigoFishingBarIndex.Great)
                    {
                        SpawnTigerShark();
                    }

                    // The stop check is strict: with fishAmount 1, fish spawn at counts 0 and 1
                    // and spawning stops after the second, so two fish appear 0.8 s apart.
                    currentAmountOfFish++;

                    if (currentAmountOfFish > fishAmount)
                    {
                        isSpawningFish = false;
                    }

                }

            }
        }
    }

    /// <summary>
    /// The outcome is drawn once per decoy, and the branch chosen here fixes what the rest of
    /// Update does.
    /// </summary>
    protected void SpawnFish()
    {
        Fisherman fisherman = StageManager.instance.player as Fisherman;

        outcomeIndex = DefineOutcome();

        if (outcomeIndex == (int)RodrigoFishingBarIndex.Terrible)
        {
            SpawnMaligboot();
        }
        else if (outcomeIndex == (int)RodrigoFishingBarIndex.Bad || outcomeIndex == (int)RodrigoFishingBarIndex.Great)
        {        
            // Actual spawning happens in Update, one fish per timeBetweenFish.
            isSpawningFish = true;
        }
        else
        {
            SpawnKraken();
        }

        // This still runs in the kraken case because Unity defers Destroy to the end of the frame.
        fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[outcomeIndex], fishSizePerOutcome[outcomeIndex]);

        
    }

    private void SpawnBarracuda()
    {
       // onUnitSphere flattened to z 0 and normalised gives a random direction in the plane, so
       // fish appear fishSpawnRange units from the decoy.
       Vector3  spawnPosition = Random.onUnitSphere;

        spawnPosition.z = 0f;
        spawnPosition.Normalize();

       Vector2 spawnPos = new Vector2(transform.position.x + spawnPosition.x * fishSpawnRange, transform.position.y + spawnPosition.y * fishSpawnRange);
        
        Instantiate(barracudaPrefab, spawnPos, Quaternion.identity).GetComponent<DecoyFishingFish>().DefineParameters(skillDamage, critChance, fishSizeMultipler, this);

    }

    private void SpawnTigerShark()
    {
        Vector3 spawnPosition = Random.onUnitSphere;

        spawnPosition.z = 0f;
        spawnPosition.Normalize();

        Vector2 spawnPos = new Vector2(transform.position.x + spawnPosition.x * fishSpawnRange, transform.position.y + spawnPosition.y * fishSpawnRange);

        // Tiger sharks deal double the decoy damage, and the kraken below deals triple.
        Instantiate(tigerSharkPrefab, spawnPos, Quaternion.identity).GetComponent<DecoyFishingFish>().DefineParameters(skillDamage * 2, critChance, fishSizeMultipler, this);

    }

    private void SpawnKraken()
    {
        Instantiate(krakenPrefab, transform.position, Quaternion.identity).GetComponent<DecoyFishKraken>().DefineParameters(skillDamage * 3, critChance, krakenTentacleAmount, krakenDuration);


        Destroy(gameObject);
    }

    private void SpawnMaligboot()
    {
        Vector3 spawnPosition = Random.onUnitSphere;

        spawnPosition.z = 0f;
        spawnPosition.Normalize();

        Vector2 spawnPos = new Vector2(transform.position.x + spawnPosition.x * fishSpawnRange, transform.position.y + spawnPosition.y * fishSpawnRange);

        // Going by the parameter order of the other fish calls, the spawner gets damage 1, crit 0
        // and size 1, not the skill's values.
        Instantiate(maligBootSpawnerPrefab, spawnPos, Quaternion.identity).GetComponent<DecoyFishingFish>().DefineParameters(1, 0f, 1f,this);
    }
    /// <summary>
    /// While fish are still being spawned this is ignored, so the staggered spawns can finish; once
    /// spawning ends, the call destroys the decoy.
    /// </summary>
    public void DestroyDecoy()
    {
        if (isSpawningFish)
        {
            return;
        }

        
        Destroy(gameObject);
    }

    /// <summary>
    /// The bonuses go into the decoy's own copy of the weights before the draw, so they only affect
    /// this decoy.
    /// </summary>
    public int DefineOutcome()
    {
        Fisherman fisherman = StageManager.instance.player as Fisherman;

        if (fisherman.IsBlessingOfTheSeaLearned())
        {
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += fisherman.GetBlessingOfTheSeaGreatBonus();
            outcomeChances[(int)RodrigoFishingBarIndex.Perfect] += fisherman.GetBlessingOfTheSeaPerfectBonus();
        }

        if (fisherman.IsFoodChainLearned())
        {
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += fisherman.GetFoodChainBuff();
            outcomeChances[(int)RodrigoFishingBarIndex.Perfect] += fisherman.GetFoodChainPerfectBuff();
        }


        // Weighted draw: with weights 0.2, 0.5 and 0.3, a random point of 0.6 exceeds 0.2 but is
        // below 0.7, so index 1 is chosen. If no running total exceeds the point, as with a zero
        // total, index 0 is kept.
        float total = 0f;
        int chosenIndex = 0;

        for (int i = 0; i < outcomeChances.Count; i++)
        {
            total += outcomeChances[i];
        }



        float randomPoint = Random.Range(0f, total);
        float actualTotal = 0f;

        for (int i = 0; i < outcomeChances.Count; i++)
        {
            actualTotal += outcomeChances[i];

            if (randomPoint < actualTotal)
            {
                chosenIndex = i;
                break;
            }
        }


        // A learned Lucky Charm either turns Terrible into Bad or, when it does not activate,
        // increments its counter.
        if (chosenIndex == (int)RodrigoFishingBarIndex.Terrible)
        {
            if (fisherman.IsLuckyCharmLearned())
            {
                if (fisherman.ShouldLuckyCharmActivate())
                {
                    chosenIndex = (int)RodrigoFishingBarIndex.Bad;

                }
                else
                {
                    fisherman.IncreaseLuckyCharmCounter();
                }
            }

        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Bad)
        {
            // Bad grows the Food Chain buff, while Great and every other non-Terrible index reset
            // it; Terrible leaves it unchanged.
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.IncreaseFoodChainBuff();
            }
        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Great)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();

            }
        }
        else
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();

            }
        }

        // The report uses the final index, so a Lucky Charm rescue counts as Bad for Passionate
        // Fishing.
        skillRef.CheckPassionateFishing(chosenIndex);

        return chosenIndex;
    }
}
