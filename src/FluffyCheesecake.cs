using UnityEngine;

[CreateAssetMenu(fileName = "FluffyCheesecake", menuName = "FoodSystem/FluffyCheesecake")]
public class FluffyCheesecake : FoodRecipe
{
    /*
    * Hits generate bonus to critical chance that stacks, confirming a critical hit removes this bonus.
    */

    float currentCritBonus;

    public float critBonusPerHit = 0.05f;

    public override void ReactToDamageDealtToEnemy(int damage, bool isCritical)
    {
        // Each non-critical hit adds to the crit chance and to the running total of bonus granted.
        if(!isCritical)
        {
            currentCritBonus += critBonusPerHit;
            StageManager.instance.player.IncreaseStatus(StatName.CriticalChance, critBonusPerHit, false);
        }
        else
        {
            // A crit takes back the whole bonus accumulated so far, which currentCritBonus tracks
            // exactly.
            StageManager.instance.player.DecreaseStatus(StatName.CriticalChance, currentCritBonus);
            currentCritBonus = 0;
        }
    }


}
