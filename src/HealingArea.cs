/*
 * Trigger zone that can heal the player in three ways, each switched on by its own setting. With a
 * nonzero healingChance, it tracks enemies that enter and notifies them, and TryToHeal rolls that
 * chance for one point of healing. With a nonzero timeToHeal, it heals one point per interval
 * while the player stays inside. With healsByEnteringInArea, it heals once when the player first
 * leaves. Heals go to the stage's player, not to the colliding object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HealingArea : MonoBehaviour
{
    [SerializeField] List<Enemy> enemiesInside = new();
    public bool healsByEnteringInArea;

    [SerializeField] float healingChance;
    float elapsedTime;
    float timeToHeal;
    Character characterInside;
    bool alreadyHealed;

    private void Update() {
        if(timeToHeal != 0 && characterInside != null) {
            elapsedTime += Time.deltaTime;
            // The timer advances only while the player is inside and is not cleared on exit, so
            // partial progress carries over. For example, with timeToHeal 2, the player gains one
            // point per two seconds spent inside.
            if(elapsedTime > timeToHeal) {
                elapsedTime = 0;
                StageManager.instance.player.HealCharacter(1);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // Both settings are read at the moment of contact, so the Define methods need to run
        // before anything enters.
        if(healingChance != 0) {
            if (collision.CompareTag("Enemy")) {
                Enemy enemy = collision.GetComponent<Enemy>();
                enemiesInside.Add(enemy);
                enemy.EnteredHealingByDeathArea(this);
            }
        }
        if(timeToHeal != 0) {
            if (collision.CompareTag("Player")) {
                characterInside = collision.GetComponent<Character>();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (healingChance != 0) {
            if (collision.CompareTag("Enemy")) {
                collision.GetComponent<Enemy>().LeftHealingArea();
            }
        }

        if (timeToHeal != 0) {
            if (collision.CompareTag("Player")) {
                if(characterInside != null) {
                    characterInside = null;
                }
            }
        }

        // alreadyHealed turns this into a one-time heal on the player's first exit.
        if(alreadyHealed == false && healsByEnteringInArea) {
            if (collision.CompareTag("Player")) {
                alreadyHealed = true;
                StageManager.instance.player.HealCharacter(1);
            }
        }
    }

    public float GetCurrentHealElapsedTime() {
        return elapsedTime;
    }

    public void ClearList() {
        for (int i = 0; i < enemiesInside.Count; i++) {
            // Destroyed enemies compare equal to null in Unity, so they are skipped rather than
            // notified.
            if (enemiesInside[i] != null)
            {
                enemiesInside[i].LeftHealingArea();
            }
        }
        enemiesInside.Clear();
    }

    public void DefineHealingAreaParameters(float _healingChance) {
        healingChance = _healingChance;
    }

    public void DefineTimeToHealInsideArea(float _timeToHeal) {
        timeToHeal = _timeToHeal;
    }

    public void TryToHeal() {
        if(UnityEngine.Random.Range(0f, 1f) < healingChance) {
            StageManager.instance.player.HealCharacter(1);
        }
    }
}
