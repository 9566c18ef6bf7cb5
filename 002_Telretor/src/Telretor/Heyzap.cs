using Heyzap;
using UnityEngine;
using Telretor.Platform;

namespace Telretor
{
    /// <summary>
    /// 
    ///	- ResetSdk()
    ///     - Resets the SDK and will automatically restart on next app launch.
    ///	- ShowMediationTestSuite()
    ///     - Shows the network debugger.
    ///	- SetGDPRConsent(state)
    ///     - Specifies whether the user has given consent for limited data use. See https://developer.heyzap.com/sdk/gdpr-setup for more information.
    ///     - state can be true, false or null.
    ///	- SetUserAge(age)
    ///     - Sends the specified age as demographic data to the source networks
    ///     - for the purpose of providing more targeted ads based on the average user in your game or app
    ///	- SetUserGender(gender)
    ///     - Sends the specified gender as demographic data to the source networks for the purpose of providing more targeted ads based on the average user in your game or app
    ///     - Passing a null value has the effect of resetting the gender
    ///     - use one of the Static constants exposed on HeyzapAds: HeyzapAds.GENDER_FEMALE HeyzapAds.GENDER_MALE
    ///	- SetUserBirthYear(year)
    ///     - Sends the specified year of birth as demographic data to the source networks
    ///     - for the purpose of providing more targeted ads based on the average user in your game or app
    ///	- SetUserKeywords(keywords)
    ///     - Sends a string comprised of specified, comma-separated keywords to the source networks
    ///     - for the purpose of providing more targeted ads based on the average user in your game or app
    ///	- SetUserHomeTown(homeTown)
    ///     - Sends the user’s home town to the source networks for the purpose of providing more targeted ads based on the average user in your game or app
    ///	- SetUserRelationshipStatus(status)
    ///     - Sends a string describing the user’s relationship status to the source networks for the purpose of providing more targeted ads based on the average user in your game or app
    ///	- SetUserDemographicData(age, gender, birthYear, keywords, homeTown, relationshipStatus)
    ///     - See above methods for explanation of each param
    ///
    ///- Banner Ad
    ///- HZBannerAd.Hide()
    ///     - Hides an actively showing ad
    ///	- HZBannerAd.ShowWithOptions(HZBannerShowOptions options)
    ///     - Displays an ad from the cache
    ///     - You can prefetch with HZBannerAd.Fetch()
    ///     - The option argument controls which method of client-side placements or server-side placements to use
    ///     - See the API reference for more information on usage
    ///	- HZBannerAd.SetDisplayListener(AdDisplayListener listener)
    ///     - Called when an ad of any size is shown, hidden, clicked, or fails
    ///     - A UX event has occurred and error will be null
    ///     - A problem has occurred and state will be an action that failed, a sample of actions includes:
    ///         - "load_error" - Ad failed to load.
    ///         - "click_error" - Encountered an error when clicked.
    ///         - "show_error" - Encountered an error when trying to show ad.
    ///         - "audio_start" - Ad audio was started.
    ///         - "audio_finished" - Ad audio finished.
    /// 
    ///- Interstitial Ad
    ///- HZInterstitialAd.Fetch()
    ///     - Fetches an ad for later showing
    ///	- HZInterstitialAd.Show()
    ///     - Displays an ad from the cache
    ///     - You can prefetch with HZInterstitialAd.Fetch()
    ///	- HZInterstitialAd.SetDisplayListener(AdDisplayListener listener)
    ///     - Called when an ad of any size is shown, hidden, clicked, or fails
    ///     - A UX event has occurred and error will be null
    ///     - A problem has occurred and state will be an action that failed, a sample of actions includes:
    ///         - "load_error" - Ad failed to load.
    ///         - "click_error" - Encountered an error when clicked.
    ///         - "show_error" - Encountered an error when trying to show ad.
    ///         - "audio_start" - Ad audio was started.
    ///         - "audio_finished" - Ad audio finished.
    /// 
    ///- Incentivized Ad
    ///- HZIncentivizedAd.Fetch()
    ///     - Fetches an ad for later showing
    ///	- HZIncentivizedAd.Show()
    ///     - Displays an ad from the cache
    ///     - You can prefetch with HZIncentivizedAd.Fetch()
    ///	- HZIncentivizedAd.SetDisplayListener(AdDisplayListener listener)
    ///     - Called when an ad of any size is shown, hidden, clicked, or fails
    ///     - A UX event has occurred and error will be null
    ///     - A problem has occurred and state will be an action that failed, a sample of actions includes:
    ///         - "load_error" - Ad failed to load.
    ///         - "click_error" - Encountered an error when clicked.
    ///         - "show_error" - Encountered an error when trying to show ad.
    ///         - "audio_start" - Ad audio was started.
    ///         - "audio_finished" - Ad audio finished.
    /// 
    ///- Interstitial Video Ad
    ///- HZVideoAd.Fetch()
    ///     - Fetches an ad for later showing
    ///	- HZVideoAd.Show()
    ///     - Displays an ad from the cache
    ///     - Incentivize completion status will be returned via HZIncentivizedAd.SetResultListener(AdResultListener listener)
    ///     - You can prefetch with HZVideoAd.Fetch()
    ///	- HZVideoAd.SetDisplayListener(AdDisplayListener listener)
    ///     - Called when an ad of any size is shown, hidden, clicked, or fails
    ///     - A UX event has occurred and error will be null
    ///     - A problem has occurred and state will be an action that failed, a sample of actions includes:
    ///         - "load_error" - Ad failed to load.
    ///         - "click_error" - Encountered an error when clicked.
    ///         - "show_error" - Encountered an error when trying to show ad.
    ///         - "audio_start" - Ad audio was started.
    ///         - "audio_finished" - Ad audio finished.
    ///     - Listener usage is deprecated. Please use HZIncentivizedAd.SetResultListener instead.
    ///
    ///</summary>
    public class Heyzap : Provider
    {
        /// <summary>
        /// The base constructor has already subscribed the privacy handlers. Promotion and square
        /// are not overridden here, so they follow the publisher routing in Provider.
        /// </summary>
        public Heyzap() : base()
        {
            // Start runs first; the consent, deployment and listener calls below all come after
            // it.
            HeyzapAds.Start(Platform.Settings.GetHeyzapID(), 1);
            // Seeds consent from the stored privacy choice; later changes arrive through
            // OnPrivacyAccepted and OnPrivacyRejected.
            HeyzapAds.SetGdprConsent(Permissions.IsPrivacySettingsAccepted());
            HeyzapAds.SetDeploymentType(Platform.Settings.settings.deployment);

            // BANNER
            HZBannerAd.SetDisplayListener((string state, string tag) =>
            {
                // For banners only "loaded" and "error" are forwarded; a load counts as the banner
                // showing, and any other state is dropped.
                switch (state)
                {
                    case "loaded":
                        Events.OnAdShowed(Ad.Type.BANNER);
                        break;

                    case "error":
                        Events.OnAdFailed(Ad.Type.BANNER);
                        break;
                }
            });

            // INTERSTITIAL
            HZInterstitialAd.SetDisplayListener((string state, string tag) =>
            {
                switch (state)
                {
                    // Audio.Music listens for both and each only moves ENABLED to PAUSED, so music
                    // pauses once even when both arrive.
                    case "show":
                        Events.OnAdShowed(Ad.Type.INTERSTITIAL);
                        Events.OnApplicationPaused(true);
                        break;

                    // Both resume paths in Audio.Music act only from PAUSED, so music the player
                    // turned off stays off after the ad.
                    case "hide":
                        Events.OnAdHidden(Ad.Type.INTERSTITIAL);
                        Events.OnApplicationResumed();
                        break;

                    // A failure only reports AdFailed; no pause or resume is raised for it.
                    case "failed":
                        Events.OnAdFailed(Ad.Type.INTERSTITIAL);
                        break;
                }
            });
            
            // INCENTIVIZED
            HZIncentivizedAd.SetDisplayListener((string state, string tag) =>
            {
                switch (state)
                {
                    case "show":
                        Events.OnAdShowed(Ad.Type.INCENTIVIZED);
                        Events.OnApplicationPaused(true);
                        break;

                    case "hide":
                        Events.OnAdHidden(Ad.Type.INCENTIVIZED);
                        Events.OnApplicationResumed();
                        break;

                    // Only a complete view reports AdSucceed, which arrives separately from
                    // "hide".
                    case "incentivized_result_complete":
                        Events.OnAdSucceed(Ad.Type.INCENTIVIZED);
                        break;

                    // An unfinished view is reported as AdFailed, the same event other failures
                    // use, so listeners cannot tell a skip from an error.
                    case "incentivized_result_incomplete":
                        Events.OnAdFailed(Ad.Type.INCENTIVIZED);
                        break;
                }
            });
        }

        protected override void OnPrivacyAccepted()
        {
            // Updates consent at runtime when the player changes the privacy choice.
            HeyzapAds.SetGdprConsent(true);
        }

        protected override void OnPrivacyRejected()
        {
            HeyzapAds.SetGdprConsent(false);
        }

        public override void ShowMediations()
        {
            HeyzapAds.ShowMediationTestSuite();
        }

        public override void ShowBanner()
        {
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions()
            {
                Position = "bottom"
            });
        }

        public override void ShowInterstitial()
        {
            HZInterstitialAd.Show();
        }

        public override void ShowIncentivized()
        {
            HZIncentivizedAd.Show();
        }

        /// <summary>
        /// Video is the one full-screen format with no display listener in the constructor, so
        /// showing it raises no AdShowed or pause events from this class.
        /// </summary>
        public override void ShowVideo()
        {
            HZVideoAd.Show();
        }

        public override void HideMediations()
        {
        }

        public override void HideBanner()
        {
            HZBannerAd.Hide();
        }

        /// <summary>
        /// Full-screen formats are not closed from code; their "hide" state comes back through the
        /// display listeners instead.
        /// </summary>
        public override void HideInterstitial()
        {
        }

        public override void HideIncentivized()
        {
        }

        public override void HideVideo()
        {
        }

        /// <summary>
        /// No banner fetch is made; ShowBanner shows from whatever the SDK has cached.
        /// </summary>
        public override void FetchBanner()
        {
        }

        public override void FetchInterstitial()
        {
            HZInterstitialAd.Fetch();
        }

        public override void FetchIncentivized()
        {
            HZIncentivizedAd.Fetch();
        }

        public override void FetchVideo()
        {
            HZVideoAd.Fetch();
        }

        public override bool IsMediationsAvailable()
        {
            // Always true, matching ShowMediations, which opens the SDK test suite.
            return true;
        }

        public override bool IsBannerAvailable()
        {
            // Always reported available; a banner that fails to load is reported through the
            // "error" state instead.
            return true;
        }

        public override bool IsInterstitialAvailable()
        {
            // Checked against the SDK cache filled by FetchInterstitial.
            return HZInterstitialAd.IsAvailable();
        }

        public override bool IsIncentivizedAvailable()
        {
            return HZIncentivizedAd.IsAvailable();
        }

        public override bool IsVideoAvailable()
        {
            return HZVideoAd.IsAvailable();
        }
    }
}
