/*
 * Connects the app's event bus to Firebase Analytics and Remote Config. Initialize sets up Remote
 * Config first, which also subscribes the config update request, and then subscribes the
 * lifecycle, privacy and analytics handlers. Privacy events switch analytics collection on or off.
 * Analytics requests pass through Events, which turns every parameter value into a string. A
 * config update request fetches, activates and then writes fetched values into the public fields
 * of a given ScriptableObject, matching each field by its name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Firebase.Analytics;
using Firebase.RemoteConfig;

using UnityEngine;

namespace Telretor.Platform
{
    public static class Firebase
    {
        /// <summary>
        /// Parameters go first, so the config update handler is subscribed before the app handlers;
        /// calling this again adds every handler a second time, because each subscription is a
        /// plain +=.
        /// </summary>
        public static void Initialize()
        {
            Parameters.Initialize();
            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationLoaded += Firebase.OnApplicationLoaded;
            Telretor.Events.ApplicationStarted += Firebase.OnApplicationStarted;
            Telretor.Events.ApplicationFinished += Firebase.OnApplicationFinished;
            Telretor.Events.ApplicationPaused += Firebase.OnApplicationPaused;
            Telretor.Events.ApplicationResumed += Firebase.OnApplicationResumed;
            Telretor.Events.PrivacyAccepted += Firebase.OnPrivacyAccepted;
            Telretor.Events.PrivacyRejected += Firebase.OnPrivacyRejected;
            Telretor.Events.AnalyticsRequest += Firebase.OnAnalyticsRequest;
            Telretor.Events.AnalyticsScreenChangedRequest += Firebase.OnAnalyticsScreenChangedRequest;
        }

        private static void Unsubscribe()
        {

        }

        private static void OnApplicationLoaded()
        {

        }

        private static void OnApplicationStarted()
        {
            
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

        /// <summary>
        /// Collection is only switched here and in OnPrivacyRejected, so it stays at the library
        /// default until one of the two privacy events fires.
        /// </summary>
        private static void OnPrivacyAccepted()
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        }

        private static void OnPrivacyRejected()
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
        }

        private static void OnAnalyticsRequest(Telretor.Events.Event e)
        {
            Events.Send(e);
        }

        private static void OnAnalyticsScreenChangedRequest(string name)
        {
            Events.Screen(name);
        }

        public static class Events
        {
            public static void Send(Telretor.Events.Event e)
            {
                // Each value is passed through ToString, so numbers reach Firebase as strings. For
                // example, an event "level complete" with a parameter score = 12 is logged as
                // "level_complete" with score "12".
                List<Parameter> parameters = new List<Parameter>();

                foreach (Telretor.Events.EventParameter parameter in e.parameters)
                {
                    parameters.Add(new Parameter(parameter.name, parameter.value.ToString()));
                }

                // Only spaces are replaced with underscores; any other character in the name is
                // passed on unchanged.
                FirebaseAnalytics.LogEvent(e.name.Replace(" ", "_"), parameters.ToArray());
            }

            public static void Screen(string name)
            {
                // No screen class is given, only the screen name.
                FirebaseAnalytics.SetCurrentScreen(name, null);
            }
        }

        public static class Parameters
        {
            public static void Initialize()
            {
                // Only DEVELOPMENT replaces the Remote Config settings. PRODUCTION and any other
                // value keep the library's current settings.
                switch (Settings.settings.deployment)
                {
                    case Deployment.Type.PRODUCTION:
                        break;
                    case Deployment.Type.DEVELOPMENT:
                        FirebaseRemoteConfig.Settings = new ConfigSettings { IsDeveloperMode = true };
                        break;
                }

                Subscribe();
            }

            private static void Subscribe()
            {
                Telretor.Events.FirebaseUpdateRequest += Parameters.OnUpdateRequest;
            }

            private static void Unsubscribe()
            {

            }

            /// <summary>
            /// The reflection pass runs inside Update's callback, so it happens only after a fetch
            /// that neither faulted nor was cancelled. Each public field of value is looked up in
            /// Remote Config under its own field name. The type argument is not read here.
            /// </summary>
            private static void OnUpdateRequest(ScriptableObject value, System.Type type)
            {
                Firebase.Parameters.Update(delegate ()
                {
                    foreach (FieldInfo field in value.GetType().GetFields())
                    {
                        // Only integer, Single, Decimal and Boolean fields are filled. Double,
                        // string and every other type code fall to default and keep their values.
                        switch (System.Type.GetTypeCode(field.FieldType))
                        {
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                            case TypeCode.Int64:
                                try
                                {
                                    // Each SetValue sits in its own empty catch, so a failed
                                    // assignment leaves that field unchanged and the loop carries
                                    // on to the next field. The value is converted to the field's
                                    // own type, which reflection does not narrow to by itself.
                                    field.SetValue(value, Convert.ChangeType(Firebase.Parameters.GetValueInteger(field.Name), field.FieldType));
                                }
                                catch { }
                                break;
                            case TypeCode.Single:
                            case TypeCode.Decimal:
                                try
                                {
                                    // The remote number is read as a float and then converted to
                                    // the field's type, so a Decimal field gets float precision
                                    // only.
                                    field.SetValue(value, Convert.ChangeType(Firebase.Parameters.GetValueDouble(field.Name), field.FieldType));
                                }
                                catch { }
                                break;
                            case TypeCode.Boolean:
                                try
                                {
                                    field.SetValue(value, Firebase.Parameters.GetValueBoolean(field.Name));
                                }
                                catch { }
                                break;
                            default:
                                break;
                        }
                    }
                });
            }

            public static bool GetValueBoolean(string key)
            {
                return FirebaseRemoteConfig.GetValue(key, null).BooleanValue;
            }

            public static int GetValueInteger(string key)
            {
                // The cast truncates toward zero, so a remote value of 3.9 becomes 3 and -3.9
                // becomes -3 before it reaches an int or long field.
                return (int)FirebaseRemoteConfig.GetValue(key, null).DoubleValue;
            }

            public static float GetValueDouble(string key)
            {
                // The value is narrowed to float even though the method's name says double.
                return (float)FirebaseRemoteConfig.GetValue(key, null).DoubleValue;
            }

            public static void Update(Action action = null)
            {
                // A zero cache expiration asks for fresh values on every call instead of reusing a
                // recent fetch.
                FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(state =>
                {
                    // IsCompleted is also true when the task faulted or was cancelled, so those
                    // are ruled out: a failed fetch activates nothing and leaves the fields as
                    // they are.
                    if (state.IsCompleted && !state.IsFaulted && !state.IsCanceled)
                    {
                        FirebaseRemoteConfig.ActivateFetched();

                        // The action runs after ActivateFetched, so the GetValue calls inside it
                        // read the newly fetched values.
                        if (action != null)
                        {
                            action.Invoke();
                        }
                    }
                });
            }
        }
    }
}
