// Replacement for Steamworks.NET's SteamAPI: a Steam client for one local user; results of calls wait in a queue until RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);
        internal const string LocalUserName = "Player";

        internal static bool s_initialized;
        private static ulong s_lastHandle;
        // Results in the order the calls were made; a call of 0 is a broadcast for Callback<T>.
        private static readonly List<(ulong call, object data)> s_pending = new List<(ulong, object)>();
        internal static readonly Dictionary<ulong, Action<object>> s_callResults = new Dictionary<ulong, Action<object>>();
        internal static readonly List<(Type type, Action<object> deliver)> s_callbacks = new List<(Type, Action<object>)>();

        /// <summary>A reset of the engine world ends the Steam session, as the app ending would.</summary>
#pragma warning disable CA2255 // the hook is set when the stand-in assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void HookWorldReset()
        {
            UnityEngine.EngineHooks.WorldReset += Shutdown;
        }

        /// <summary>Always succeeds: the local user is logged in.</summary>
        public static bool Init()
        {
            s_initialized = true;
            return true;
        }

        /// <summary>Ends the session and forgets everything: boards, stats, achievements, pending results, callbacks.</summary>
        public static void Shutdown()
        {
            s_initialized = false;
            s_lastHandle = 0;
            s_pending.Clear();
            s_callResults.Clear();
            s_callbacks.Clear();
            SteamUserStats.Clear();
            SteamFriends.Clear();
        }

        /// <summary>
        /// Delivers, in call order, the results queued so far: a call's result to the CallResult set on
        /// it (if any), a broadcast to every Callback of its type. Results queued meanwhile wait for
        /// the next run.
        /// </summary>
        public static void RunCallbacks()
        {
            var batch = s_pending.ToArray();
            s_pending.Clear();
            foreach (var (call, data) in batch)
            {
                if (call != 0)
                {
                    if (s_callResults.Remove(call, out Action<object> deliver))
                        deliver(data);
                }
                else
                {
                    foreach (var (type, deliver) in s_callbacks.Where(c => c.type == data.GetType()).ToList())
                        deliver(data);
                }
            }
        }

        internal static ulong NextHandle()
        {
            return ++s_lastHandle;
        }

        /// <summary>Queues the result of a new call and returns the call's handle.</summary>
        internal static SteamAPICall_t QueueCallResult(object data)
        {
            ulong call = NextHandle();
            s_pending.Add((call, data));
            return new SteamAPICall_t(call);
        }

        internal static void QueueCallback(object data)
        {
            s_pending.Add((0, data));
        }
    }
}
