// Stand-in for the Heyzap ads SDK (Heyzap.HeyzapAds, HZBannerAd, HZInterstitialAd,
// HZIncentivizedAd, HZVideoAd): no network. Every ad is available; a shown interstitial or
// incentivized ad plays at once and is watched to the end, which its display listener hears as
// "show", then (incentivized only) "incentivized_result_complete", then "hide". Banners show
// nothing.
using System;

namespace Heyzap
{
    /// <summary>Hears what happens to an ad: state ("show", "hide", ...) and the ad's tag.</summary>
    public delegate void AdDisplayListener(string state, string tag);

    public static class HeyzapAds
    {
        /// <summary>The tag the stand-in's ads report.</summary>
        internal const string DefaultTag = "default";

        public static void Start(string publisherID, int options)
        {
        }

        public static void SetGdprConsent(bool consent)
        {
        }

        /// <summary>
        /// Takes the caller's own deployment enum (Telretor.Deployment.Type, which this library
        /// cannot name), hence System.Enum. It changes nothing.
        /// </summary>
        public static void SetDeploymentType(Enum type)
        {
        }

        public static void ShowMediationTestSuite()
        {
        }
    }

    public class HZBannerShowOptions
    {
        /// <summary>"top" or "bottom".</summary>
        public string Position { get; set; }
    }

    public static class HZBannerAd
    {
        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
        }

        public static void Hide()
        {
        }
    }

    public static class HZInterstitialAd
    {
        private static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
        }

        public static bool IsAvailable()
        {
            return true;
        }

        /// <summary>Plays the ad at once: the listener hears "show", then "hide".</summary>
        public static void Show()
        {
            if (listener != null)
            {
                listener("show", HeyzapAds.DefaultTag);
                listener("hide", HeyzapAds.DefaultTag);
            }
        }
    }

    public static class HZIncentivizedAd
    {
        private static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
        }

        public static bool IsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Plays the ad at once and to the end: the listener hears "show",
        /// "incentivized_result_complete", then "hide".
        /// </summary>
        public static void Show()
        {
            if (listener != null)
            {
                listener("show", HeyzapAds.DefaultTag);
                listener("incentivized_result_complete", HeyzapAds.DefaultTag);
                listener("hide", HeyzapAds.DefaultTag);
            }
        }
    }

    /// <summary>Video ads have no display listener to tell, so showing one reports nothing.</summary>
    public static class HZVideoAd
    {
        public static void Fetch()
        {
        }

        public static bool IsAvailable()
        {
            return true;
        }

        public static void Show()
        {
        }
    }
}
