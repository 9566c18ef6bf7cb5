/*
 * Connects the app's event bus to the GameAnalytics SDK. Initialize only subscribes. The SDK
 * itself is started when ApplicationStarted fires, and the initialized flag then gates analytics
 * and screen requests. Requests that arrive before that point are dropped, not queued. Design
 * events carry only the event name. A Command Center update can override the interstitial timer,
 * but only for the KETCHAPP publisher.
 */
using GameAnalyticsSDK;

using UnityEngine;

namespace Telretor.Platform
{
    public static class GameAnalytics
    {
        /// <summary>
        /// It is set to true only in OnApplicationStarted and is never reset.
        /// </summary>
        private static bool initialized = false;

        public static void Initialize()
        {
            Subscribe();
        }

        
        private static void Subscribe()
        {
            Telretor.Events.ApplicationLoaded += GameAnalytics.OnApplicationLoaded;
            Telretor.Events.ApplicationStarted += GameAnalytics.OnApplicationStarted;
            Telretor.Events.ApplicationFinished += GameAnalytics.OnApplicationFinished;
            Telretor.Events.ApplicationPaused += GameAnalytics.OnApplicationPaused;
            Telretor.Events.ApplicationResumed += GameAnalytics.OnApplicationResumed;
            Telretor.Events.PrivacyAccepted += GameAnalytics.OnPrivacyAccepted;
            Telretor.Events.PrivacyRejected += GameAnalytics.OnPrivacyRejected;
            Telretor.Events.AnalyticsRequest += GameAnalytics.OnAnalyticsRequest;
            Telretor.Events.AnalyticsScreenChangedRequest += GameAnalytics.OnAnalyticsScreenChangedRequest;

            // The Command Center callback is subscribed at the same time as the app events, so its
            // handler does not check the initialized flag.
            GameAnalyticsSDK.GameAnalytics.OnCommandCenterUpdatedEvent += GameAnalytics.OnCommandCenterUpdateFunction;
        }

        private static void Unsubscribe()
        {

        }

        private static void OnApplicationLoaded()
        {

        }

        private static void OnApplicationStarted()
        {
            GameAnalyticsSDK.GameAnalytics.Initialize();
            // The flag is set after Initialize returns, so a request raised during SDK start-up is
            // still dropped.
            initialized = true;
        }

        private static void OnApplicationFinished()
        {

        }

        private static void OnApplicationResumed()
        {

        }

        private static void OnApplicationPaused(bool audio)
        {

        }

        private static void OnPrivacyAccepted()
        {

        }

        private static void OnPrivacyRejected()
        {
            
        }

        private static void OnAnalyticsRequest(Telretor.Events.Event e)
        {
            if (initialized)
            {
                GameAnalytics.Events.Send(e);
            }
        }

        private static void OnAnalyticsScreenChangedRequest(string name)
        {
            if (initialized)
            {
                GameAnalytics.Events.Screen(name);
            }
        }

        private static void OnCommandCenterUpdateFunction()
        {
            switch (Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    // "30" is used when the key has no value. A value that is not an integer, such
                    // as "30.5", makes int.Parse throw, and in that case time keeps its old value.
                    Settings.settings.ad.interstitial.time = int.Parse(GameAnalyticsSDK.GameAnalytics.GetCommandCenterValueAsString("inter_timer", "30"));
                    break;
                default:
                    break;
            }
        }

        public static class Events
        {
            public static void Send(Telretor.Events.Event e)
            {
                // Only the name is sent. Event parameters are not forwarded, and spaces are not
                // replaced as they are on the Firebase path.
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(e.name);
            }

            public static void Screen(string name)
            {
            }
        }
    }
}
