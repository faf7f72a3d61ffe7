// Stand-in for Steamworks.NET and its SteamManager. No Steam client runs here, so Initialized is false
// and the calls throw as the library does; a test may set Initialized to see what was reported.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; set; }
}

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// <summary>The achievement ids set, in order.</summary>
        public static readonly List<string> Achieved = new List<string>();
        public static int StoreCount { get; set; }

        internal static void Check()
        {
            if (!SteamManager.Initialized)
                throw new InvalidOperationException("Steamworks is not initialized.");
        }

        public static bool SetAchievement(string pchName)
        {
            Check();
            Achieved.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Check();
            StoreCount++;
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string PersonaName { get; set; } = "Steam Player";

        public static string GetPersonaName()
        {
            SteamUserStats.Check();
            return PersonaName;
        }
    }
}
