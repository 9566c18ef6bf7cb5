/*
 * Loads every settings asset once and answers identifiers for each publisher. Initialize must run
 * before any other member. It fills the name-keyed dictionary from the Resources Settings folder,
 * picks out the main TelretorSettings and DevelopmentSettings assets, and sets the input and
 * frame-rate options. The ID getters switch on settings.publisher, or on a publisher passed in
 * explicitly. They return a fixed string for a matching case and string.Empty for publishers that
 * have none and for any unlisted value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Platform
{
    public static class Settings
    {
        /// <summary>
        /// Keyed by asset name; null until Initialize runs.
        /// </summary>
        private static Dictionary<string, ScriptableObject> settingsByFilename;

        public static TelretorSettings settings;
        public static DevelopmentSettings development;

        public static void Initialize()
        {
            settingsByFilename = new Dictionary<string, ScriptableObject>();

            // Loads every ScriptableObject in any Resources folder's Settings subfolder; two
            // assets with the same name make Dictionary.Add throw ArgumentException.
            foreach (var setting in Resources.LoadAll<ScriptableObject>("Settings"))
            {
                settingsByFilename.Add(setting.name, setting);
            }

            // A missing key throws KeyNotFoundException; an asset of the wrong type becomes null
            // through the as cast, and the getters below would then throw when they read from it.
            Settings.settings = settingsByFilename["settings.telretor"] as TelretorSettings;
            Settings.development = settingsByFilename["settings.development"] as DevelopmentSettings;

            // Initialize input & target settings

            Input.multiTouchEnabled = false;
            // The 60 frame target is a request to the Unity player, not a guarantee.
            Application.targetFrameRate = 60;
        }

        /// <summary>
        /// Returns the live dictionary itself, so callers that change it affect every later lookup.
        /// </summary>
        public static Dictionary<string, ScriptableObject> GetSettings()
        {
            return settingsByFilename;
        }

        /// <summary>
        /// Only one publisher case returns a non-empty value; every other case, including default,
        /// returns string.Empty, which marks a publisher without this ID.
        /// </summary>
        public static string GetHeyzapID()
        {
            switch(settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "HEYZAP_PUBLISHER_ID";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }
                
                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Three publisher cases share one fixed key; the fourth case and default return
        /// string.Empty.
        /// </summary>
        public static string GetApplovinID()
        {
            switch(settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "APPLOVIN_SDK_KEY";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "APPLOVIN_SDK_KEY";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return "APPLOVIN_SDK_KEY";
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Two publisher cases share one key and the rest return string.Empty; Tenjin.Initialize
        /// passes the result on unchanged.
        /// </summary>
        public static string GetTenjinID()
        {
            switch(settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "TENJIN_API_KEY";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "TENJIN_API_KEY";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Always the Android ID; applicationIDiOS is not read here.
        /// </summary>
        public static string GetApplicationID()
        {
            return settings.applicationIDAndroid;
        }

        /// <summary>
        /// Unity's Application.identifier, the bundle or package name of the running build.
        /// </summary>
        public static string GetApplicationBundle()
        {
            return Application.identifier;
        }

        /// <summary>
        /// Store page address made by appending the bundle identifier to a fixed prefix, so it
        /// follows whatever identifier the build has.
        /// </summary>
        public static string GetStoreLink()
        {
            return "http://play.google.com/store/apps/details?id=" + GetApplicationBundle();
        }

        /// <summary>
        /// Passing NONE, the default, falls back to settings.publisher; any other value overrides
        /// it, so a caller can ask for another publisher's ID without changing settings.
        /// </summary>
        public static string GetTwitterID(Publisher.Type publisher = Publisher.Type.NONE)
        {
            switch(publisher != Publisher.Type.NONE ? publisher : settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "TWITTER_USER_ID";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "TWITTER_USER_ID";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same NONE fallback as GetTwitterID; two publishers have a fixed name and the rest get
        /// string.Empty.
        /// </summary>
        public static string GetTwitterName(Publisher.Type publisher = Publisher.Type.NONE)
        {
            switch(publisher != Publisher.Type.NONE ? publisher : settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "telbetorgames";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "mempicgames";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same NONE fallback as GetTwitterID; two publishers share one ID and the rest get
        /// string.Empty.
        /// </summary>
        public static string GetFacebookID(Publisher.Type publisher = Publisher.Type.NONE)
        {
            switch(publisher != Publisher.Type.NONE ? publisher : settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "FACEBOOK_APP_ID";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "FACEBOOK_APP_ID";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same NONE fallback as GetTwitterID; two publishers have a fixed value and the rest get
        /// string.Empty.
        /// </summary>
        public static string GetInstagramID(Publisher.Type publisher = Publisher.Type.NONE)
        {
            switch(publisher != Publisher.Type.NONE ? publisher : settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "telbetor";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "mempicgames";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same NONE fallback as GetTwitterID; the two non-empty values differ in form, one a bare
        /// name and one a path with a channel segment.
        /// </summary>
        public static string GetYoutubeID(Publisher.Type publisher = Publisher.Type.NONE)
        {
            switch(publisher != Publisher.Type.NONE ? publisher : settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                {
                    return "telbetor";
                }
                
                case Publisher.Type.TELRETOR:
                {
                    return "channel/YOUTUBE_CHANNEL_ID";
                }
                
                case Publisher.Type.LIONSTUDIOS:
                {
                    return string.Empty;
                }
                
                case Publisher.Type.GREENPANDAGAMES:
                {
                    return string.Empty;
                }

                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads only the Android list; an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException, which Services.UpdateLeaderboard does not catch.
        /// </summary>
        public static string GetServicesLeaderboardID(int index)
        {
            return settings.services.leaderboards.android[index];
        }
    }
}
