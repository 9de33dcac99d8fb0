/*
 * Bank submenu where the player either picks an amount of gold to invest or withdraws the invested
 * gold. isInvesting switches input between two modes. While it is true, the left, right and page
 * buttons change amountToInvest and select commits it. Otherwise, select collects when something
 * is invested or opens the amount picker. Investing and collecting each write the amount to the
 * save, adjust and save the player's gold, and refresh FinancingSystemManager so that later runs
 * compound the new amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class FinancingSystemMenu : BuildingSubMenu
{

    public SoundEffectsManager soundEffectsManager;

    public TextMeshProUGUI maxAmountText;
    public TextMeshProUGUI amountPerRunText;

    public TextMeshProUGUI amountToInvestText;
    public TextMeshProUGUI investedAmountText;
    public TextMeshProUGUI maxInvestAmountText;

    public TextMeshProUGUI actionButtonText;

    public GameObject investingAmountButtons;

    public TextMeshProUGUI maxInvestmentAmountText;

    public LocalizedString perRunLocalizedString;
    public LocalizedString collectLocalizedString;
    public LocalizedString investLocalizedString;

    /// <summary>
    /// isInitialized gates the one-time setup. newContentUnlocked asks an already initialized menu
    /// to reread its values on the next call.
    /// </summary>
    private bool isInitialized;
    private bool newContentUnlocked;

    /// <summary>
    /// True while the amount picker is open. Every input handler checks it to choose between
    /// adjusting the amount and the normal actions.
    /// </summary>
    [SerializeField]
    private bool isInvesting;

    /// <summary>
    /// The amount being picked. The adjust methods keep it between 0 and the smaller of
    /// maxInvestAmount and the gold held.
    /// </summary>
    [SerializeField]
    private int amountToInvest;
    private int maxInvestAmount;

    /// <summary>
    /// Gold currently invested, as loaded from the financing save. Zero means there is nothing to
    /// collect.
    /// </summary>
    [SerializeField]
    private int investedAmount;

    public override void InitializeSubMenu()
    {

        InitializeFinancingSystemMenu();

    }

    public override void PlayOpeningSound()
    {

        soundEffectsManager.PlaySound("event:/SFX/UI/Bank_Open");

    }

    public void InitializeFinancingSystemMenu()
    {

        if (!isInitialized)
        {

            maxAmountText.text = SaveStateManager.instance.LoadFinancingSystemMaxAmount().ToString();

            amountPerRunText.text = (SaveStateManager.instance.LoadFinancingSystemAmountPerRun() * 100).ToString() + "%" + perRunLocalizedString.GetLocalizedString();

            investedAmount = SaveStateManager.instance.LoadFinancingSystemCollectedAmount();

            investedAmountText.text = investedAmount.ToString();

            maxInvestAmount = SaveStateManager.instance.LoadFinancingSystemMaxInvestAmount();

            maxInvestmentAmountText.text = maxInvestAmount.ToString();

            // With gold already invested, the button offers collecting. With none, it offers
            // investing and opens the amount picker straight away.
            if (investedAmount > 0)
            {

                actionButtonText.text = collectLocalizedString.GetLocalizedString();

            }
            else
            {

                actionButtonText.text = investLocalizedString.GetLocalizedString();

                StartInvesting();

            }

            isInitialized = true;

        }
        else
        {

            // The refresh path rereads the same values but does not open the picker, even when
            // nothing is invested.
            if (newContentUnlocked)
            {
                newContentUnlocked = false;

                maxAmountText.text = SaveStateManager.instance.LoadFinancingSystemMaxAmount().ToString();

                amountPerRunText.text = (SaveStateManager.instance.LoadFinancingSystemAmountPerRun() * 100).ToString() + "%" + perRunLocalizedString.GetLocalizedString();

                investedAmount = SaveStateManager.instance.LoadFinancingSystemCollectedAmount();

                investedAmountText.text = investedAmount.ToString();

                maxInvestAmount = SaveStateManager.instance.LoadFinancingSystemMaxInvestAmount();

                maxInvestmentAmountText.text = maxInvestAmount.ToString();

                if (investedAmount > 0)
                {

                    actionButtonText.text = collectLocalizedString.GetLocalizedString();

                }
                else
                {

                    actionButtonText.text = investLocalizedString.GetLocalizedString();

                }

            }

        }

    }

    public void SetNewContentUnlocked()
    {

        newContentUnlocked = true;

    }

    /// <summary>
    /// Select commits the picked amount while picking. Outside picking mode, it collects when gold
    /// is invested and otherwise enters picking mode.
    /// </summary>
    public override void OnSelectUI()
    {

        if (isInvesting)
        {

            Invest();

        }
        else
        {

            if (investedAmount > 0)
            {

                CollectGold();

            }
            else
            {

                StartInvesting();

            }

        }

    }

    public void StartInvesting()
    {
        investingAmountButtons.SetActive(true);

        isInvesting = true;
    }

    public void Invest()
    {

        // The picked amount replaces investedAmount rather than being added to it.
        investedAmount = amountToInvest;

        amountToInvestText.text = "0";
        investedAmountText.text = investedAmount.ToString();

        investingAmountButtons.SetActive(false);

        // Saving the amount before UpdateFinancingSystemSystem lets the manager load the new
        // investment as its collected amount.
        SaveStateManager.instance.SetFinancingSystemAmountCollected(amountToInvest);

        GameplayManager.instance.DecreaseGoldAmount(amountToInvest);

        FinancingSystemManager.instance.UpdateFinancingSystemSystem();

        SaveStateManager.instance.SaveGold();

        villageUIManager.UpdateGoldAmount(GameplayManager.instance.GetGoldAmount());

        soundEffectsManager.PlaySound("event:/SFX/UI/Gold_Spent");

        amountToInvest = 0;

        actionButtonText.text = collectLocalizedString.GetLocalizedString();

        isInvesting = false;

    }

    public void CollectGold()
    {

        // Pays out the whole invested amount, clears the saved amount and refreshes the manager.
        // It then reopens the picker so that a new investment can be chosen.
        GameplayManager.instance.IncreaseGoldAmount(investedAmount);

        SaveStateManager.instance.SaveGold();

        investedAmount = 0;

        investedAmountText.text = investedAmount.ToString();

        SaveStateManager.instance.SetFinancingSystemAmountCollected(0);

        FinancingSystemManager.instance.UpdateFinancingSystemSystem();

        villageUIManager.UpdateGoldAmount(GameplayManager.instance.GetGoldAmount());

        soundEffectsManager.PlaySound("event:/SFX/UI/Money_Withdraw");

        actionButtonText.text = investLocalizedString.GetLocalizedString();

        StartInvesting();

    }

    public override void OnGoBack()
    {

        // The first back press leaves picking mode and discards the picked amount without spending
        // gold. Only a back press outside picking mode hides the menu.
        if (isInvesting)
        {

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

            isInvesting = false;

            investingAmountButtons.SetActive(false);

            amountToInvest = 0;

            amountToInvestText.text = "0";

        }
        else
        {

            animator.Play("Hide");

            villageManager.HideBuildingUpgradeUI();

        }

    }

    public override void MoveSelectorLeft()
    {

        if (isInvesting)
        {

            DecreaseGoldAmount(1000);

        }

    }

    public override void MoveSelectorRight()
    {

        if (isInvesting)
        {

            IncreaseGoldAmount(1000);

        }

    }

    public override void OnRightTriggerPressed()
    {

        if (isInvesting)
        {

            InvestMaxAmount();

        }

    }

    public override void TurnPageRight()
    {

        // Page buttons step by 10000, compared with 1000 for left and right, and only under the
        // Gamepad control scheme.
        if (villageManager.currentControlScheme == "Gamepad" && isInvesting)
        {

            IncreaseGoldAmount(10000);

        }

    }

    public override void TurnPageLeft()
    {

        if (villageManager.currentControlScheme == "Gamepad" && isInvesting)
        {

            DecreaseGoldAmount(10000);

        }

    }

    public void IncreaseGoldAmount(int amount)
    {

        if (!isInvesting)
        {

            return;

        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");

        amountToInvest += amount;

        // The amount is clamped first to the gold held, then to the investment cap. For example,
        // with 3500 gold and a cap of 5000, a picked 3000 plus 1000 gives 4000, which is clamped
        // to 3500.
        if (amountToInvest > GameplayManager.instance.GetGoldAmount())
        {

            amountToInvest = GameplayManager.instance.GetGoldAmount();

        }

        if (amountToInvest > maxInvestAmount)
        {

            amountToInvest = maxInvestAmount;

        }

        amountToInvestText.text = amountToInvest.ToString();

    }

    public void DecreaseGoldAmount(int amount)
    {

        if (!isInvesting)
        {

            return;

        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");

        // Stepping down clamps only at zero, so 500 minus 1000 becomes 0.
        amountToInvest -= amount;

        if (amountToInvest < 0)
        {

            amountToInvest = 0;

        }

        amountToInvestText.text = amountToInvest.ToString();

    }

    public void InvestMaxAmount()
    {

        if (!isInvesting)
        {

            return;

        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");

        // Starts at the cap and drops to the gold held if that is lower, so the result is the
        // smaller of the two.
        amountToInvest = maxInvestAmount;

        if (amountToInvest > GameplayManager.instance.GetGoldAmount())
        {

            amountToInvest = GameplayManager.instance.GetGoldAmount();

        }

        amountToInvestText.text = amountToInvest.ToString();

    }

}
