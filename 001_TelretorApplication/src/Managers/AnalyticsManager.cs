/*
 * Turns application, settings, popup, screen and level events into analytics requests. Subscribe
 * first loads event templates from the JSON entry structure.analytics. Each handler then looks a
 * template up by id with GetEvent, sets its parameters and passes it to Events.OnAnalyticsRequest.
 * Level start and finish bypass the templates and go straight to GameAnalytics progression events.
 * A stored start counter is bumped on load and reported when the application starts.
 */
using System.Collections.Generic;
using UnityEngine;

using Telretor;
using Telretor.Managers;
using Telretor.Entities;

using GameAnalyticsSDK;

namespace Telretor.Application.Managers
{
    public static class AnalyticsManager
    {
        /// <summary>
        /// Shape of the structure.analytics JSON entry: a list of event templates matched by their
        /// id.
        /// </summary>
        [System.Serializable]
        public class Data
        {
            public Telretor.Events.Event[] events;
        }

        private static Data data = default;

        public static void Initialize ()
        {
            Subscribe ();
        }

        /// <summary>
        /// data must be loaded before any handler runs, since every GetEvent call walks
        /// data.events; that is why the load comes first.
        /// </summary>
        private static void Subscribe ()
        {
            data = Json.Get<Data> ("structure.analytics");

            // Initialize runs while ApplicationLoaded is being raised, so a handler added now would
            // miss it: the load is handled here instead.
            OnApplicationLoaded ();
            Telretor.Application.Events.ApplicationStarted += OnApplicationStarted;
            Telretor.Application.Events.ApplicationFinished += OnApplicationFinished;

            Telretor.Application.Events.ApplicationPaused += OnApplicationPaused;
            Telretor.Application.Events.ApplicationResumed += OnApplicationResumed;

            Telretor.Application.Events.VibrationEnabled += OnVibrationEnabled;
            Telretor.Application.Events.VibrationDisabled += OnVibrationDisabled;

            Telretor.Application.Events.MusicEnabled += OnMusicEnabled;
            Telretor.Application.Events.MusicDisabled += OnMusicDisabled;

            Telretor.Application.Events.SoundEnabled += OnSoundEnabled;
            Telretor.Application.Events.SoundDisabled += OnSoundDisabled;

            Telretor.Application.Events.PopupShowed += OnPopupShowed;
            Telretor.Application.Events.PopupHidden += OnPopupHidden;

            Telretor.Application.Events.ScreenShowed += OnScreenShowed;
            Telretor.Application.Events.ScreenHidden += OnScreenHidden;

            Events.LevelStarted += OnLevelStarted;
            Events.LevelFinished += OnLevelFinished;

            Events.LevelSucceed += OnLevelSucceed;
            Events.LevelFailed += OnLevelFailed;
        }

        private static void Unsubscribe ()
        {

        }

        /// <summary>
        /// The count is stored, so it grows across launches; OnApplicationStarted reads it back as
        /// the count parameter.
        /// </summary>
        private static void OnApplicationLoaded ()
        {
            StorageManager.IncreaseInt ("application.starts");
        }

        private static void OnApplicationStarted ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("application.started", "count", StorageManager.GetInt ("application.starts")));
        }

        private static void OnApplicationFinished ()
        {
            Events.OnAnalyticsRequest (GetEvent ("application.finished"));
        }

        private static void OnApplicationPaused (bool audio)
        {
            Events.OnAnalyticsRequest (GetEvent ("application.paused"));
        }

        private static void OnApplicationResumed ()
        {
            Events.OnAnalyticsRequest (GetEvent ("application.resumed"));
        }

        private static void OnVibrationEnabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.vibration", "value", true));
        }

        private static void OnVibrationDisabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.vibration", "value", false));
        }

        private static void OnMusicEnabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.music", "value", true));
        }

        private static void OnMusicDisabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.music", "value", false));
        }

        private static void OnSoundEnabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.sound", "value", true));
        }

        private static void OnSoundDisabled ()
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("settings.sound", "value", false));
        }

        /// <summary>
        /// Start carries no score; the progression name is always game.
        /// </summary>
        private static void OnLevelStarted ()
        {
            GameAnalytics.NewProgressionEvent (
                GAProgressionStatus.Start,
                "game");
        }

        /// <summary>
        /// Reports completion with BotsManager.playerPosition as the score, so it reflects the
        /// place computed on the last BotsManager update.
        /// </summary>
        private static void OnLevelFinished ()
        {
            GameAnalytics.NewProgressionEvent (
                GAProgressionStatus.Complete,
                "game",
                BotsManager.playerPosition);
        }

        private static void OnLevelSucceed ()
        {
            OnLevelCompleted ("level.succeed");
        }

        private static void OnLevelFailed ()
        {
            OnLevelCompleted ("level.failed");
        }

        /// <summary>
        /// Shared by success and failure: adds level, coins from the currency counter and a revive
        /// value of 0 to the template before sending it.
        /// </summary>
        private static void OnLevelCompleted (string name)
        {
            var eventData = GetEvent (name);
            eventData.SetParameter ("level", CounterManager.values.level);
            eventData.SetParameter ("coins", CounterManager.values.currency);
            eventData.SetParameter ("revive", 0);

            Events.OnAnalyticsRequest (eventData);
        }

        private static void OnPopupShowed (string name)
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("popup.showed", "name", name));
        }

        private static void OnPopupHidden (string name)
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("popup.hidden", "name", name));
        }

        private static void OnScreenShowed (string name)
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("screen.showed", "name", name));
        }

        private static void OnScreenHidden (string name)
        {
            Events.OnAnalyticsRequest (GetEventWithParameter ("screen.hidden", "name", name));
        }

        /// <summary>
        /// Linear search by id over the loaded templates; an id absent from the JSON throws
        /// KeyNotFoundException, so a handler using such an id fails on every call.
        /// </summary>
        private static Telretor.Events.Event GetEvent (string id)
        {
            foreach (var eventData in data.events)
            {
                if (eventData.id.Equals (id))
                {
                    return eventData;
                }
            }

            throw new System.Collections.Generic.KeyNotFoundException ();
        }

        /// <summary>
        /// Sets one named parameter on the looked-up template and returns it, e.g.
        /// settings.vibration with value true or false.
        /// </summary>
        private static Telretor.Events.Event GetEventWithParameter (string id, string parameter, object value)
        {
            var eventData = GetEvent (id);
            eventData.SetParameter (parameter, value);

            return eventData;
        }
    }
}
