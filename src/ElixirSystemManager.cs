/*
 * Keeps the elixirs chosen for a run and the elixir skills the player has learned, and forwards
 * player events to those skills. InitializeElixirSystem loads saved elixir IDs from the elixir
 * database and hands each elixir's skills to the player. Learned skills reach this manager through
 * AddLearnedElixirSkill and are ticked only when ProcessElixirSkillUpdate is called from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElixirSystemManager : MonoBehaviour
{
    public static ElixirSystemManager instance;

    public List<Elixir> currentElixirs = new List<Elixir>();
    [SerializeField]
    protected List<ElixirSkill> learnedElixirSkills = new List<ElixirSkill>();
    private bool isInitialized = false;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Clears only the elixir list; learned skills stay in place.
    /// </summary>
    public void ResetElixirSystem()
    {
        currentElixirs.Clear();
    }

    /// <summary>
    /// Saved IDs of -1 are empty slots and are skipped; the others index the database's elixir
    /// list. After that, the skills of every elixir now in the list are passed to the player,
    /// including any elixirs that were already there before this call.
    /// </summary>
    public void InitializeElixirSystem()
    {
        ElixirDatabase elixirDatabase = Instantiate(Resources.Load<ElixirDatabase>("ElixirSystem/ElixirDatabase"));
        
        List<int> savedElixirIDs = SaveStateManager.instance.LoadSelectedElixirs();
        for (int i = 0; i < savedElixirIDs.Count; i++)
        {
            if (savedElixirIDs[i] != -1)
            {
                currentElixirs.Add(elixirDatabase.elixirs[savedElixirIDs[i]]);
            }
        }

        for (int i = 0; i < currentElixirs.Count; i++)
        {
            List<ElixirSkill> skills = currentElixirs[i].elixirSkills;
            StageManager.instance.player.AddElixirSkills(skills);
        }

        isInitialized = true;
    }

    /// <summary>
    /// Adds one elixir and passes only that elixir's skills to the player.
    /// </summary>
    public void AddElixirForTesting(int elixirID)
    {
        ElixirDatabase elixirDatabase = Instantiate(Resources.Load<ElixirDatabase>("ElixirSystem/ElixirDatabase"));
        currentElixirs.Add(elixirDatabase.elixirs[elixirID]);
        
        List<ElixirSkill> skills = currentElixirs[currentElixirs.Count - 1].elixirSkills;
        StageManager.instance.player.AddElixirSkills(skills);
    }

    /// <summary>
    /// This class has no Update of its own, so skills get their per-frame effect only when another
    /// component calls this.
    /// </summary>
    public void ProcessElixirSkillUpdate()
    {
        for (int i = 0; i < learnedElixirSkills.Count; i++)
        {
            learnedElixirSkills[i].ProcessSkillEffect();
        }
    }

    public void AddLearnedElixirSkill(ElixirSkill elixirSkill)
    {
        learnedElixirSkills.Add(elixirSkill);
    }

    public void ReactToPlayerHeal()
    {
        for (int i = 0; i < learnedElixirSkills.Count; i++)
        {
            learnedElixirSkills[i].ReactToPlayerHeal();
        }
    }

    public void ReactToPlayerHurt()
    {
        for (int i = 0; i < learnedElixirSkills.Count; i++)
        {
            learnedElixirSkills[i].ReactToPlayerHurt();
        }
    }

    public void ReactToPlayerSkill()
    {
        for (int i = 0; i < learnedElixirSkills.Count; i++)
        {
            learnedElixirSkills[i].ReactToPlayerSkill();
        }
    }
}
