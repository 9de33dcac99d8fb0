using System;
using System.Collections.Generic;
using UnityEngine;

/*
    This class is for skills that can have different outcomes when used by the
    player.

    Outcome chances must be defined (of each possible outcome) and each possible outcome
    is an index in the outcomeChances array. It sums all outcome changes so that it can
    obtain the final sum, then it chooses a random number and finds in which rarity it fell into.
    Higher rarities have less changes to be chosen at random.

    It also need to implement a link to the other game objects that are intended to occur when
    one of the outcomes is lucky enough to happen. This can be activated in the DefineOutcome() function.
*/

public class RandomOutcomesSkill : CharacterSkill{

    //the larger the number is, the more common it is the outcome
    public List<float> outcomeChances = new List<float>();
    protected int outcomeIndex;

    //---------------------------------------//

    public virtual int DefineOutcome(){

        // Weights need not add up to 1. Example: {3, 1} gives the first outcome 75% and the second
        // 25%.
        float finalSum = 0;

        for(int i = 0; i < outcomeChances.Count; i++){
            finalSum += outcomeChances[i];
        }

        // An empty list makes finalSum 0, and then index 0 is returned.
        float randomSum = UnityEngine.Random.Range(0f, finalSum);
        float indexedChancesSum = 0;
        int chosenIndex = 0;

        for(int i = 0; i < outcomeChances.Count; i++){
            indexedChancesSum += outcomeChances[i];
            // A strict less-than means a zero-weight entry can never be picked.
            if(randomSum < indexedChancesSum){ //this outcome was chosen
                chosenIndex = i;
                //several things depending of which outcome was chosen can happen
                break;
            }
        }

        // Index 0 is also the fallback if no range is hit.
        return chosenIndex;
    }

}
