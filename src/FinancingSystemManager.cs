/*
 * Holds the invested gold and compounds it once per run by the saved percentage, capped at the
 * saved maximum, then saves the result. The amount is loaded from the save by
 * UpdateFinancingSystemSystem and set to zero by ResetFinancingSystem.
 */
using UnityEngine;

public class FinancingSystemManager : MonoBehaviour
{

    public static FinancingSystemManager instance;

    public int currentAmountCollected;

    private void Awake()
    {

        if (instance == null)
        {

            instance = this;

        }

    }

    public void UpdateFinancingSystemSystem()
    {

        currentAmountCollected = SaveStateManager.instance.LoadFinancingSystemCollectedAmount();

    }

    public void ResetFinancingSystem()
    {

        currentAmountCollected = 0;

    }

    public void YieldGoldAfterRun()
    {

        int maxAmount = SaveStateManager.instance.LoadFinancingSystemMaxAmount();

        float amountPercentPerRun = SaveStateManager.instance.LoadFinancingSystemAmountPerRun();

        if (currentAmountCollected <  maxAmount)
        {

            // For example, 1000 at 0.05 gives 1050, and 15 at 0.1 gives 16.5, which rounds up to
            // 17. An amount of zero stays zero.
            currentAmountCollected = Mathf.CeilToInt(currentAmountCollected + (currentAmountCollected * amountPercentPerRun));

            if(currentAmountCollected > maxAmount)
            {

                currentAmountCollected = maxAmount;

            }

        }

        SaveStateManager.instance.SetFinancingSystemAmountCollected(currentAmountCollected);
    }

}
