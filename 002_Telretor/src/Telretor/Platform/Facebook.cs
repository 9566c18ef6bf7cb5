/*
 * Starts the Facebook SDK, reports app activation at start and on each resume, and forwards
 * analytics events from Telretor.Events to FB.LogAppEvent. The handlers are attached right after
 * FB.Init is called, while initialization may finish later. Each handler that uses the SDK
 * therefore checks FB.IsInitialized first, and calls made before that are dropped.
 */
using System;
using System.Collections.Generic;

using Facebook.Unity;

namespace Telretor.Platform
{
    public static class Facebook
    {
        public static void Initialize()
        {
            // ActivateApp is called from the init callback only if initialization actually
            // succeeded.
            FB.Init(delegate
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
            }, null, null);

            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationLoaded           += new Action(OnApplicationLoaded);
            Telretor.Events.ApplicationStarted          += new Action(OnApplicationStarted);
            Telretor.Events.ApplicationFinished         += new Action(OnApplicationFinished);

            Telretor.Events.ApplicationPaused           += new Action<bool>(OnApplicationPaused);
            Telretor.Events.ApplicationResumed          += OnApplicationResumed;

            Telretor.Events.PrivacyAccepted             += new Action(OnPrivacyAccepted);
            Telretor.Events.PrivacyRejected             += new Action(OnPrivacyRejected);

            Telretor.Events.AnalyticsRequest            += new Action<Telretor.Events.Event>(OnAnalyticsRequest);
            Telretor.Events.AnalyticsScreenChangedRequest += new Action<string>(OnAnalyticsScreenChangedRequest);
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

        /// <summary>
        /// Each resume, including after a full-screen ad closes, logs another activation once the
        /// SDK is ready.
        /// </summary>
        private static void OnApplicationResumed()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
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

        /// <summary>
        /// Events that arrive before FB.Init finishes are dropped, not queued.
        /// </summary>
        private static void OnAnalyticsRequest(Telretor.Events.Event e)
        {
            if(FB.IsInitialized)
            {
                Facebook.Events.Send(e);
            }
        }

        private static void OnAnalyticsScreenChangedRequest(string name)
        {
            if(FB.IsInitialized)
            {
                Facebook.Events.Screen(name);
            }
        }

        /// <summary>
        /// Inside class Facebook the name Events means this nested class, which is why the app's
        /// event type is always written as Telretor.Events.
        /// </summary>
        public static class Events
        {
            public static void Send(Telretor.Events.Event e)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                foreach(Telretor.Events.EventParameter parameter in e.parameters)
                {
                    // Dictionary.Add throws if two parameters share a name, so an event with a
                    // repeated parameter name fails here.
                    parameters.Add(parameter.name, parameter.value);
                }

                // Set with the indexer, so it replaces any parameter already named fb_description
                // instead of throwing.
                parameters["fb_description"] = e.description;

                // Logged with a null value to sum, so only the name and parameters are sent.
                FB.LogAppEvent(e.name, null, parameters);
            }

            public static void Screen(string name)
            {
                
            }
        }
    }
}
