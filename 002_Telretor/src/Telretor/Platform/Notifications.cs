using System.Runtime.InteropServices;


using UnityEngine;


namespace Telretor.Platform
{
    public class Notifications
    {
        [DllImport("__Internal")]
        private static extern void Notifications_Connect();

        [DllImport("__Internal")]
        private static extern void Notifications_Disconnect();

        [DllImport("__Internal")]
        private static extern bool Notifications_Status();

        [DllImport("__Internal")]
        private static extern void Notifications_Create(string text, long time);

        [DllImport("__Internal")]
        private static extern void Notifications_Reset();

        public static void Connect()
        {
            #if UNITY_IOS && !UNITY_EDITOR
			Notifications_Connect();
            #elif UNITY_ANDROID && !UNITY_EDITOR
			
            #else

		    #endif
        }

        public static void Disconnect()
        {
            #if UNITY_IOS && !UNITY_EDITOR
			Notifications_Disconnect();
            #elif UNITY_ANDROID && !UNITY_EDITOR
			
            #else

		    #endif
        }

        public static bool Status()
        {
            #if UNITY_IOS && !UNITY_EDITOR
			return Notifications_Status();
            #elif UNITY_ANDROID && !UNITY_EDITOR
			return false;
            #else
		    return false;
		    #endif
        }

        public static void Create(string text, long time)
        {
            #if UNITY_IOS && !UNITY_EDITOR
			Notifications_Create(text, time);
            #elif UNITY_ANDROID && !UNITY_EDITOR
			
            #else

		    #endif
        }

        public static void Reset()
        {
            #if UNITY_IOS && !UNITY_EDITOR
			Notifications_Reset();
            #elif UNITY_ANDROID && !UNITY_EDITOR
			
            #else
		    
		    #endif
        }
    }
}
