using System;
using System.Runtime.InteropServices;

using Telretor.Managers;

using UnityEngine;

namespace Telretor.Platform
{
    public class Internet
    {
        public enum Type
        {
            NONE,
            WIFI,
            CARRIER
        }

        public enum State
        {
            ENABLED,
            DISABLED
        }

        [DllImport("__Internal")]
        private static extern int Internet_Status();

        public static State state = (State)StorageManager.GetInt("states.internet", (int)State.ENABLED);

        public static Type Status()
        {
            switch (Internet.state)
            {
                case State.ENABLED:
#if UNITY_IOS && !UNITY_EDITOR
                    return (Type)Internet_Status();
#elif UNITY_ANDROID && !UNITY_EDITOR
                    return (Type)new AndroidJavaObject("com.telretor.internet.Internet").Call<int>("Status");
#else
                    return Type.NONE;
#endif
                case State.DISABLED:
                    return Type.NONE;
                default:
                    return Type.NONE;
            }
        }

        public static State ChangeState(State state)
        {
            if (Internet.state != state)
            {
                Internet.state = state;

                switch (state)
                {
                    case State.ENABLED:
                        Events.OnInternetEnabled();
                        break;
                    case State.DISABLED:
                        Events.OnInternetDisabled();
                        break;
                }

                Deployment.Log("Internet", string.Format("ChangeState({0})", state));
	
                SaveState();
            }

            return Internet.state;
        }

        public static State ToggleState()
        {
            switch (Internet.state)
            {
                case State.ENABLED:
                    Internet.state = State.DISABLED;
                    Events.OnInternetDisabled();
                    break;
                case State.DISABLED:
                    Internet.state = State.ENABLED;
                    Events.OnInternetEnabled();
                    break;
            }

            Deployment.Log("Internet", string.Format("ToggleState"));

            SaveState();

            return Internet.state;
        }

        static void SaveState()
        {
            StorageManager.SetInt("states.internet", (int)Internet.state);
            StorageManager.Save();

            Deployment.Log("Internet", string.Format("SaveState"));
        }
    }
}
