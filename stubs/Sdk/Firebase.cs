// Stand-in for Firebase Analytics and Remote Config (Firebase.Analytics, Firebase.RemoteConfig): no
// network. Events are dropped; a fetch completes at once with nothing fetched, so every Remote
// Config value is the empty default (false, 0).
using System;
using System.Threading.Tasks;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
        }
    }
}

namespace Firebase.RemoteConfig
{
    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    /// <summary>A Remote Config value; the stand-in's are all empty: false and 0.</summary>
    public struct ConfigValue
    {
        public bool BooleanValue
        {
            get { return false; }
        }

        public double DoubleValue
        {
            get { return 0; }
        }
    }

    public static class FirebaseRemoteConfig
    {
        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        /// <summary>Returns a task that has already completed, with nothing fetched.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.CompletedTask;
        }

        /// <summary>False: there were no fetched values to activate.</summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key, string ns)
        {
            return new ConfigValue();
        }
    }
}
