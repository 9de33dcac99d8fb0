/*
 * Gold-granting skill asset whose gold amount is a random share of a tenth of the stage's winning
 * gold.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GetGoldSkill", menuName = "Player/Skill/GetGoldSkill")]
public class GoldSkill : CharacterSkill
{
    public int goldAmount;

    public void DefineRandomGoldAmount()
    {
        //Random amount of gold skill to win
        float randomMultiplier = Random.Range(0.5f, 1f);
        // Example: 250 winning gold gives 25, then a multiplier of 0.5 gives 12.5, rounded up to
        // 13; at 1 it stays 25.
        goldAmount = Mathf.CeilToInt(StageManager.instance.amountOfGoldForWinning * 0.1f);
        goldAmount = Mathf.CeilToInt(goldAmount * randomMultiplier);
    }
}
