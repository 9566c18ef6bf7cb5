/*
 * Serializable games-services configuration held by TelretorSettings.services: per-platform
 * leaderboard ID lists, plus editor settings with a connected flag, a timeout and a
 * Services.Result response.
 */
using System;
using System.Collections.Generic;

using Telretor.Platform;

namespace Telretor
{
    [Serializable]
    public class ServicesSettings
    {
        [Serializable]
        public struct Settings
        {
            public Leaderboards leaderboards;
        }

        [Serializable]
        public struct Leaderboards
        {
            public List<string> ios;
            /// <summary>
            /// Read by index through Settings.GetServicesLeaderboardID; the ios list is not read
            /// there.
            /// </summary>
            public List<string> android;
        }

        [Serializable]
        public struct EditorSettings
        {
            public bool connected;
            public float timeout;

            public Services.Result response;
        }

        public Leaderboards leaderboards;
        public EditorSettings editor;
    }
}
