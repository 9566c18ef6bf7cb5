/*
 * Adapts the AppLovin SDK to the Provider interface. The constructor sets the key, starts the SDK,
 * turns on test ads only for development deployments and sends SDK callbacks to a GameObject named
 * "events". Only banner, interstitial and rewarded (incentivized) ads call the SDK. Mediations,
 * promotion, square and video are empty and report unavailable. Music enable and disable events
 * set the SDK's mute flag, so ad audio follows the player's music choice.
 */
namespace Telretor
{
    /// <summary>
    /// 
	/// Methods
	/// - SetSdkKey(sdkKey) 										
	/// - SetUnityAdListener(gameObjectName) 						
	/// - SetTargetingData(age, gender, maritalStatus, interest) 	
	/// - InitializeSdk()										 	
	/// - SetMuted(muted) 										 	
	/// - SetTestAdsEnabled(testAdsEnabled) 						
	///
	/// - PreloadInterstitial(placement)						 	
	/// - PreloadIncentInterstitial(placement)						 
	/// - Show()												 	
	/// - ShowAd(x, y)											 	
	/// - UnityGivenRect(left, top, right, bottom, adUnitId) 	
	/// - ShowWithOptions(adView, position, animated)			 	
	/// - ShowInterstitial(placement)							 	
	/// - ShowRewardedInterstitial(placement)					 	
	/// - LoadRewardedInterstitial(placement) 					 	
	///	- Hide()												 	
	///	- HideAd()												 	
	///	- DestroyAd()											 	
	///	- HasPreloadedInterstitial(placement)									
	///	- IsIncentInterstitialReady(placement)									
	///	- IsAppLovinBrandedMrecTablet()									
	/// - CreateUnityGiven(x, y) 												
	///
	/// Notes
	/// setUpdateListener(gameObjectName1,gameObjectName2) - gameObject names should be space seperated for android**
	///
	/// * Changes ad size to have a predetermined width and height.
	///	* Specify MREC or LEADERBOARD as first parameter
	///	* Specify BOTTOM or TOP as second parameter
	///
	///
	///</summary>
    public class Applovin : Provider
    {
        /// <summary>
        /// Provider's base constructor runs first and calls the virtual Subscribe, so the music
        /// handlers below are attached before the SDK key is set or the SDK is initialized.
        /// </summary>
        public Applovin() : base()
        {
            AppLovin.SetSdkKey(Platform.Settings.GetApplovinID());
            AppLovin.InitializeSdk();
            // SDK callbacks are addressed by GameObject name, so a scene object must carry exactly
            // this name to receive them.
            AppLovin.SetUnityAdListener("events");
            
            // Only DEVELOPMENT enables test ads; every other deployment value falls to default and
            // gets live ads. The flag is passed as the strings "true" or "false", not a bool.
            switch (Platform.Settings.settings.deployment)
            {
                case Deployment.Type.DEVELOPMENT:
                    AppLovin.SetTestAdsEnabled("true");
                    break;

                default:
                    AppLovin.SetTestAdsEnabled("false");
                    break;
            }
        }

        public override void Subscribe()
        {
            // Base first keeps the privacy handlers attached alongside the music ones; Unsubscribe
            // detaches the same pairs.
            base.Subscribe();

            Events.MusicEnabled += HandleOnMusicEnabled;
            Events.MusicDisabled += HandleOnMusicDisabled;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.MusicEnabled -= HandleOnMusicEnabled;
            Events.MusicDisabled -= HandleOnMusicDisabled;
        }

        protected override void OnPrivacyAccepted()
        {
        }

        protected override void OnPrivacyRejected()
        {
        }

        public override void ShowMediations()
        {
        }

        /// <summary>
        /// These empty overrides replace Provider's Ketchapp routing, so promotion and square ads
        /// never show through this provider, whatever the publisher setting.
        /// </summary>
        public override void ShowPromotion()
        {
        }

        public override void ShowSquare(double x = 0, double y = 0)
        {
        }

        public override void ShowBanner()
        {
            // Two fixed coordinates go straight to the SDK; HideBanner removes the ad with HideAd.
            AppLovin.ShowAd(-10000, -50000);
        }

        public override void ShowInterstitial()
        {
            AppLovin.ShowInterstitial();
        }

        public override void ShowIncentivized()
        {
            AppLovin.ShowRewardedInterstitial();
        }

        public override void ShowVideo()
        {
        }

        public override void HideMediations()
        {
        }

        public override void HidePromotion()
        {
        }

        public override void HideSquare()
        {
        }

        public override void HideBanner()
        {
            AppLovin.HideAd();
        }

        public override void HideInterstitial()
        {
        }

        public override void HideIncentivized()
        {
        }

        public override void HideVideo()
        {
        }

        public override void FetchPromotion()
        {
        }

        public override void FetchSquare()
        {
        }

        public override void FetchBanner()
        {
        }

        public override void FetchInterstitial()
        {
            // The preloaded interstitial is what IsInterstitialAvailable checks before
            // ShowInterstitial plays it.
            AppLovin.PreloadInterstitial();
        }

        public override void FetchIncentivized()
        {
            // Loads the rewarded ad that IsIncentivizedAvailable later reports as ready.
            AppLovin.LoadRewardedInterstitial();
        }

        public override void FetchVideo()
        {
        }

        public override bool IsMediationsAvailable()
        {
            return false;
        }

        public override bool IsPromotionAvailable()
        {
            return false;
        }

        public override bool IsSquareAvailable()
        {
            return false;
        }

        public override bool IsBannerAvailable()
        {
            // Answers true without asking the SDK, and FetchBanner is empty, so ShowBanner may be
            // called before any banner has loaded.
            return true;
        }

        public override bool IsInterstitialAvailable()
        {
            return AppLovin.HasPreloadedInterstitial();
        }

        public override bool IsIncentivizedAvailable()
        {
            return AppLovin.IsIncentInterstitialReady();
        }

        public override bool IsVideoAvailable()
        {
            return false;
        }

        // Handlers
        private void HandleOnMusicEnabled()
        {
            // Only the enable and disable events reach these handlers; music paused or resumed for
            // an ad raises different events, so the SDK mute flag stays as it was.
            AppLovin.SetMuted("false");
        }
        
        private void HandleOnMusicDisabled()
        {
            AppLovin.SetMuted("true");
        }
    }
}
