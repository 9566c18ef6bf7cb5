// Stand-in for the Facebook SDK (Facebook.Unity.FB): no network. Init succeeds at once and calls
// its callback; app events are dropped.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        private static bool initialized;

        /// <summary>True once Init has run.</summary>
        public static bool IsInitialized
        {
            get { return initialized; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }
    }
}
