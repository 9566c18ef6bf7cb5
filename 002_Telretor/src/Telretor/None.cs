/*
 * Provider that does nothing: every show, hide and fetch is empty and every availability check
 * returns false. Callers can therefore use it wherever no ad network is configured.
 */
namespace Telretor
{
    /// <summary>
    /// None provider for anything
    ///</summary>
    public class None : Provider
    {
        /// <summary>
        /// Base constructor still runs Subscribe, so privacy events reach the empty handlers below.
        /// </summary>
        public None() : base()
        {
            // Empty
        }

        protected override void OnPrivacyAccepted()
        {
            // Empty
        }

        protected override void OnPrivacyRejected()
        {
            // Empty
        }

        public override void ShowMediations()
        {
            // Empty
        }

        /// <summary>
        /// Overriding these removes Provider's Ketchapp routing, so even a KETCHAPP publisher gets
        /// no promotion or square ads through this provider.
        /// </summary>
        public override void ShowPromotion()
        {
            // Empty
        }

        public override void ShowSquare(double x = 0, double y = 0)
        {
            // Empty
        }

        public override void ShowBanner()
        {
            // Empty
        }

        public override void ShowInterstitial()
        {
            // Empty
        }

        public override void ShowIncentivized()
        {
            // Empty
        }

        public override void ShowVideo()
        {
            // Empty
        }

        public override void HideMediations()
        {
            // Empty
        }

        public override void HidePromotion()
        {
            // Empty
        }

        public override void HideSquare()
        {
            // Empty
        }

        public override void HideBanner()
        {
            // Empty
        }

        public override void HideInterstitial()
        {
            // Empty
        }

        public override void HideIncentivized()
        {
            // Empty
        }

        public override void HideVideo()
        {
            // Empty
        }

        public override void FetchPromotion()
        {
            // Empty
        }

        public override void FetchSquare()
        {
            // Empty
        }

        public override void FetchBanner()
        {
            // Empty
        }

        public override void FetchInterstitial()
        {
            // Empty
        }

        public override void FetchIncentivized()
        {
            // Empty
        }

        public override void FetchVideo()
        {
            // Empty
        }

        public override bool IsMediationsAvailable()
        {
            return false;
        }

        /// <summary>
        /// Overrides Provider's Ketchapp check, so promotion is never reported available here.
        /// </summary>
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
            return false;
        }

        public override bool IsInterstitialAvailable()
        {
            return false;
        }

        public override bool IsIncentivizedAvailable()
        {
            return false;
        }

        public override bool IsVideoAvailable()
        {
            return false;
        }
    }
}
