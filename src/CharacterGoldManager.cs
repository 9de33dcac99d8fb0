/*
 * Holds the gold collected during the run. Gold that does not come from a chest is scaled by
 * difficulty and by the stage modifier, the total is kept between 0 and maxGold, and each change
 * is pushed to the gold display. SaveGoldCollected hands the total to the gameplay manager and
 * then saves.
 */
using UnityEngine;

public class CharacterGoldManager : MonoBehaviour
{
    protected int maxGold = 999999999;
    protected int currentGold = 0;

    public void IncreaseGold(int amount, bool goldCameFromChest)
    {
        if (goldCameFromChest)
        {
            currentGold += Mathf.RoundToInt(amount);
        }
        else
        {
            // Apply difficulty modifier
            switch (GameplayManager.instance.GetCurrentDifficultySetting())
            {
                case DifficultySetting.Easy:
                    // Integer halving on Easy: 5 becomes 2, and 1 becomes 0, which is then raised
                    // back to 1.
                    amount /= 2;
                    if (amount < 1)
                        amount = 1;
                    break;
                case DifficultySetting.Hard:
                    amount *= 2;
                    break;
                case DifficultySetting.Malignous:
                    amount *= 3;
                    break;
            }

            // The stage modifier applies after difficulty: 10 gold on Hard with a modifier of 1.5
            // adds 30.
            currentGold += Mathf.RoundToInt((amount * StageManager.instance.GetStageGoldModifier()));
        }

        if (currentGold > maxGold)
        {
            currentGold = maxGold;
        }

        GameplayUIManager.instance.UpdateGoldValue(currentGold);
    }

    public void DecreaseGold(int amount)
    {
        currentGold -= amount;
        if (currentGold < 0)
        {
            currentGold = 0;
        }

        GameplayUIManager.instance.UpdateGoldValue(currentGold);
    }

    public void SaveGoldCollected()
    {
        GameplayManager.instance.IncreaseGoldAmount(currentGold);
        SaveStateManager.instance.SaveGold();
    }

    public int GetCurrentGold()
    {
        return currentGold;
    }
}
