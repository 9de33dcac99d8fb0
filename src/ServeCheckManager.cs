/*
 * Single shared counter of enemies the Chef has prepared, split into savoury and sweet. Each
 * preparation updates the on-screen count, unlocks Serve once 20 are reached, and grants one
 * resilience stack per full multiple of 20. ResetServeCheck clears all of it. Start spawns the UI,
 * and DefineChef must supply the Chef before any preparation is counted.
 */
using UnityEngine;

public class ServeCheckManager : MonoBehaviour
{
    public static ServeCheckManager instance;

    public int servableEnemiesAmount;
    int amountToActivateServe = 20;
    ServableAmountUI servableAmountUI;
    Chef chef;

    public int amountOfEnemiesPrepared;
    int amountOfEnemiesSavoury;
    int amountOfEnemiesSweet;

    int currentChefResilienceStacks;

    private void Awake() {
        if(instance == null) {
            instance = this;
        }
        else {
            // Destroy(this) removes only this duplicate component and leaves its GameObject in
            // place.
            Destroy(this);
        }
    }

    private void Start() {
        servableAmountUI = GameplayUIManager.instance.SpawnSpecialUI("SpecialUI/ServableAmount").GetComponent<ServableAmountUI>();
        servableAmountUI.UpdateAmountText(amountOfEnemiesPrepared);
    }

    public void DefineChef(Chef _chef) {
        chef = _chef;
    }

    public void IncreaseNumberOfPreparedEnemies(bool isSavouryPreparation) {
        amountOfEnemiesPrepared++;
        (StageStatsManager.instance as ChefStageStatsManager).IncreaseAmountOfBistroStacksCollected(1);
        if (isSavouryPreparation) {
            amountOfEnemiesSavoury++;
        }
        else {
            amountOfEnemiesSweet++;
        }

        servableAmountUI.UpdateAmountText(amountOfEnemiesPrepared);
        // This runs on every preparation at or above 20, not only the first.
        if (amountOfEnemiesPrepared >= amountToActivateServe) {
            servableAmountUI.ActivateServe();
            chef.UnlockServe();
        }

        // Integer division: 19 gives 0, 20 gives 1 and 45 gives 2. The Chef gets one
        // ApplyChefsResilience call each time this value rises.
        int amountOfResilienceStacks = amountOfEnemiesPrepared / 20;
        if(amountOfResilienceStacks > currentChefResilienceStacks) {
            currentChefResilienceStacks = amountOfResilienceStacks;
            chef.ApplyChefsResilience();
        }
    }

    public bool IsSavouryServe() {
        // Ties count as sweet, since only a strict savoury majority returns true.
        if(amountOfEnemiesSavoury > amountOfEnemiesSweet) {
            return true;
        }
        else {
            return false;
        }
    }

    public void ResetServeCheck() {
        chef.RemoveChefsResilience();
        amountOfEnemiesSavoury = 0;
        amountOfEnemiesSweet = 0;
        // currentChefResilienceStacks is reset here, so after a reset the chef regains
        // resilience at the next 20 prepared.
        currentChefResilienceStacks = 0;
        amountOfEnemiesPrepared = 0;
        servableAmountUI.DeactivateServe();
        servableAmountUI.UpdateAmountText(amountOfEnemiesPrepared);
    }

    public int GetAmountOfStacks() {
        return amountOfEnemiesPrepared;
    }
}
