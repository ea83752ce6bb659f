// Stand-in for Steam through Steamworks.NET: Steam starts at once, and achievements are set for
// this run and stored on StoreStats, for the host to read; nothing reaches Steam.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init() => true;
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> set = new HashSet<string>();
        static readonly HashSet<string> stored = new HashSet<string>();

        // What StoreStats has stored so far.
        public static IReadOnlyCollection<string> Stored => stored;

        public static bool RequestCurrentStats() => true;

        public static bool SetAchievement(string name) => set.Add(name) || true;

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = set.Contains(name);
            return true;
        }

        public static bool StoreStats()
        {
            stored.UnionWith(set);
            return true;
        }

        internal static void Reset()
        {
            set.Clear();
            stored.Clear();
        }
    }
}

// The component that starts Steam in a scene.
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    void Awake()
    {
        Initialized = Steamworks.SteamAPI.Init();
    }

    internal static void Reset() => Initialized = false;
}
