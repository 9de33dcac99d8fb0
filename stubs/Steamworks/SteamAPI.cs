// Stand-in for Steamworks.NET (not the real library): SteamAPI, SteamUser, CSteamID, callbacks, EResult.
// Steam is a sign-in service: here it signs in one local account and keeps everything in memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
    }

    public static class SteamAPI
    {
        internal static bool initialized;

        /// <summary>Signs in the one local account; always succeeds.</summary>
        public static bool Init()
        {
            initialized = true;
            return true;
        }

        /// <summary>Delivers the results queued since the last call to the registered callbacks.</summary>
        public static void RunCallbacks()
        {
            CallbackDispatcher.RunPending();
        }

        /// <summary>Ends the session: registered callbacks are dropped, and the stats and achievements kept in
        /// memory for this session are gone with it.</summary>
        public static void Shutdown()
        {
            initialized = false;
            CallbackDispatcher.ClearPending();
            CallbackDispatcher.ClearRegistered();
            SteamUserStats.Clear();
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong steamID)
        {
            m_SteamID = steamID;
        }

        /// <summary>The account number: the low 32 bits of the id.</summary>
        public uint GetAccountID()
        {
            return (uint)(m_SteamID & 0xFFFFFFFFul);
        }
    }

    public static class SteamUser
    {
        /// <summary>The local account's number (fixed).</summary>
        internal const uint LocalAccountID = 1;

        /// <summary>An individual public-universe id (76561197960265728 + account) for the local account.</summary>
        public static CSteamID GetSteamID()
        {
            return new CSteamID(76561197960265728ul + LocalAccountID);
        }
    }

    /// <summary>Keeps the callbacks registered per result type and the results waiting for RunCallbacks.</summary>
    internal static class CallbackDispatcher
    {
        private static readonly List<(Type type, Action<object> handler)> registered = new List<(Type, Action<object>)>();
        private static readonly List<object> pending = new List<object>();

        public static void Register(Type type, Action<object> handler)
        {
            lock (registered) registered.Add((type, handler));
        }

        public static void Queue(object result)
        {
            lock (pending) pending.Add(result);
        }

        public static void ClearPending()
        {
            lock (pending) pending.Clear();
        }

        public static void ClearRegistered()
        {
            lock (registered) registered.Clear();
        }

        public static void RunPending()
        {
            object[] results;
            lock (pending)
            {
                results = pending.ToArray();
                pending.Clear();
            }
            foreach (var result in results)
            {
                (Type type, Action<object> handler)[] handlers;
                lock (registered) handlers = registered.ToArray();
                foreach (var (type, handler) in handlers)
                {
                    if (type == result.GetType()) handler(result);
                }
            }
        }
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        /// <summary>Registers func to receive every T result that RunCallbacks delivers.</summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            CallbackDispatcher.Register(typeof(T), result => callback.func((T)result));
            return callback;
        }
    }

    public struct UserStatsReceived_t
    {
        public EResult m_eResult;
    }
}
