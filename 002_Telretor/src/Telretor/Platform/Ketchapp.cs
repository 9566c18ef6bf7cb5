using System.Runtime.InteropServices;

using Ketchapp;


using UnityEngine;

namespace Telretor.Platform
{
    public class Ketchapp : KetchappCallbackBehaviour
    {
        [DllImport("__Internal")]
        private static extern void Ketchapp_ShowPromotion();

        [DllImport("__Internal")]
        private static extern void Ketchapp_HidePromotion();

        [DllImport("__Internal")]
        private static extern void Ketchapp_ShowSquare(float x, float y);

        [DllImport("__Internal")]
        private static extern void Ketchapp_HideSquare();

        [DllImport("__Internal")]
        private static extern void Ketchapp_FetchPromotion();

        [DllImport("__Internal")]
        private static extern void Ketchapp_FetchSquare();

        [DllImport("__Internal")]
        private static extern void Ketchapp_ShowPrivacySettings();

        [DllImport("__Internal")]
        private static extern void Ketchapp_HidePrivacySettings();

        [DllImport("__Internal")]
        private static extern bool Ketchapp_IsPromotionAvailable();

        [DllImport("__Internal")]
        private static extern bool Ketchapp_IsSquareAvailable();

        [DllImport("__Internal")]
        private static extern bool Ketchapp_IsPrivacySettingsAvailable();

        [DllImport("__Internal")]
        private static extern bool Ketchapp_IsPrivacySettingsAccepted();

        public static void ShowPromotion()
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_ShowPromotion();

#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.RequestKetchappPromo();
#else
            KetchappPromo.RequestKetchappPromo();
#endif

        }

        public static void ShowSquare(double x, double y)
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_ShowSquare((float)x, (float)y);

#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.ShowSquare(new Vector2((float)x, (float)y));
#else
            KetchappPromo.ShowSquare(new Vector2((float)x, (float)y));
#endif
        }

        public static void HidePromotion()
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_HidePromotion();
#elif UNITY_ANDROID && !UNITY_EDITOR

#else

#endif
        }

        public static void HideSquare()
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_HideSquare();
#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.RemoveSquare();
#else
            KetchappPromo.RemoveSquare();
#endif
        }

        public static void FetchPromotion()
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_FetchPromotion();

#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.RequestKetchappPromo();

#else
            KetchappPromo.RequestKetchappPromo();
#endif
        }

        public static void FetchSquare()
        {
#if UNITY_IOS && !UNITY_EDITOR

            Ketchapp_FetchSquare();

#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.FetchSquare();

#else
            KetchappPromo.FetchSquare();
#endif
        }

        public static void ShowPrivacySettings()
        {
#if UNITY_IOS && !UNITY_EDITOR
            Ketchapp_ShowPrivacySettings();

#elif UNITY_ANDROID && !UNITY_EDITOR
            KetchappPromo.ShowGDPR();
#else

            KetchappPromo.ShowGDPR();
#endif
        }

        public static void HidePrivacySettings()
        {
#if UNITY_IOS && !UNITY_EDITOR
            Ketchapp_HidePrivacySettings();

#elif UNITY_ANDROID && !UNITY_EDITOR

#else

#endif
        }

        public static bool IsPromotionAvailable()
        {
#if UNITY_IOS && !UNITY_EDITOR
            return Ketchapp_IsPromotionAvailable();

#elif UNITY_ANDROID && !UNITY_EDITOR
            return true;

#else
            return true;
#endif
        }

        public static bool IsSquareAvailable()
        {
#if UNITY_IOS && !UNITY_EDITOR

            return Ketchapp_IsSquareAvailable();

#elif UNITY_ANDROID && !UNITY_EDITOR
            return true;

#else
            return true;
#endif
        }

        public static bool IsPrivacySettingsAvailable()
        {
#if UNITY_IOS && !UNITY_EDITOR

            return Ketchapp_IsPrivacySettingsAvailable();
#elif UNITY_ANDROID && !UNITY_EDITOR
            return KetchappPromo.IsInGDPRCountry();

#else
            return KetchappPromo.IsInGDPRCountry();
#endif
        }

        public static bool IsPrivacySettingsAccepted()
        {
#if UNITY_IOS && !UNITY_EDITOR

            return Ketchapp_IsPrivacySettingsAccepted();

#elif UNITY_ANDROID && !UNITY_EDITOR
            return false;

#else
            return false;

#endif
        }
    }
}
