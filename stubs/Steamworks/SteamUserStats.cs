// Stand-in for Steamworks.NET (not the real library): SteamUserStats, keeping the local account's stats and
// achievements in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private static readonly HashSet<string> achievements = new HashSet<string>();

        /// <summary>Asks for the local account's stats; the answer (k_EResultOK) comes through the
        /// next SteamAPI.RunCallbacks.</summary>
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.initialized) return false;
            CallbackDispatcher.Queue(new UserStatsReceived_t
            {
                m_eResult = EResult.k_EResultOK,
            });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            lock (stats)
            {
                stats.TryGetValue(pchName, out pData);
            }
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            lock (stats) stats[pchName] = nData;
            return true;
        }

        /// <summary>With one account, a stat's global total is that account's value.</summary>
        public static bool GetGlobalStat(string pchStatName, out long pData)
        {
            GetStat(pchStatName, out int value);
            pData = value;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            lock (achievements) pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            lock (achievements) achievements.Add(pchName);
            return true;
        }

        /// <summary>Forgets the session's stats and achievements (SteamAPI.Shutdown).</summary>
        internal static void Clear()
        {
            lock (stats) stats.Clear();
            lock (achievements) achievements.Clear();
        }

        /// <summary>Stats are kept in memory only, so there is nothing to upload.</summary>
        public static bool StoreStats()
        {
            return true;
        }
    }
}
