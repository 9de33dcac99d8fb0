/*
 * Fills a stats screen with global Steam win totals. If Steam is initialised at start, the screen
 * registers for the user-stats reply and requests the current stats. When the reply arrives with
 * an OK result, each stage row gets its unique and total wins and the screen gets the overall
 * total. Any other result, or Steam not being initialised, leaves the texts as they were.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;

public class StatsScreenManager : MonoBehaviour
{
    public List<StageStatInfo> stageStatInfos;
    public TextMeshProUGUI totalWinsText;

    /// <summary>
    /// Kept in a field so the callback registration lasts as long as the screen.
    /// </summary>
    protected Callback<UserStatsReceived_t> currentStatsReceived;

    // Start is called before the first frame update
    void Start()
    {
        if (SteamManager.Initialized)
        {
            currentStatsReceived = Callback<UserStatsReceived_t>.Create(OnCurrentStatsReceived);
            SteamUserStats.RequestCurrentStats();
            Debug.Log("Requesting Stats");
        }
    }

    private void OnCurrentStatsReceived(UserStatsReceived_t pCallback)
    {
        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            Debug.Log("Stats Received");
            foreach (StageStatInfo stageStatInfo in stageStatInfos)
            {
                stageStatInfo.uniqueWinsText.text = "Unique Wins: " + GetGlobalStageUniqueWins(stageStatInfo.stageName).ToString();
                stageStatInfo.totalWinsText.text = "Total Wins: " + GetGlobalStageTotalWins(stageStatInfo.stageName).ToString();
            }

            totalWinsText.text = "Total Wins: " + GetGlobalTotalWins();
        }
    }

    public long GetGlobalTotalWins()
    {
        long generalStatistics = 0;
        SteamUserStats.GetGlobalStat("TotalWins", out generalStatistics);
        return generalStatistics;
    }

    public long GetGlobalStageTotalWins(string stageName)
    {
        long generalStatistics = 0;
        // The key is the stage name plus a suffix, so a stage named Forest reads Forest_TotalWins.
        SteamUserStats.GetGlobalStat(stageName + "_TotalWins", out generalStatistics);
        return generalStatistics;
    }

    public long GetGlobalStageUniqueWins(string stageName)
    {
        long generalStatistics = 0;
        SteamUserStats.GetGlobalStat(stageName + "_FirstWin", out generalStatistics);
        return generalStatistics;
    }
}
