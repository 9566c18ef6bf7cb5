// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): no network. Events are
// dropped, the Command Center never updates, and its values are the defaults the caller gives.
using System;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public class GameAnalytics : MonoBehaviour
    {
        /// <summary>Raised when Command Center values arrive; never, here.</summary>
        public static event Action OnCommandCenterUpdatedEvent;

        public static void Initialize()
        {
        }

        public static void NewDesignEvent(string eventName)
        {
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
        }

        /// <summary>Returns defaultValue: no Command Center value is ever received.</summary>
        public static string GetCommandCenterValueAsString(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}
