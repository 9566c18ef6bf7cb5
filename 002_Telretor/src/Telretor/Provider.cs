/*
 * Abstract base for ad providers. Subclasses must implement show, hide, fetch and availability for
 * mediations, banner, interstitial, incentivized and video ads. Promotion and square ads have
 * defaults that go to Ketchapp only when the configured publisher is KETCHAPP and otherwise do
 * nothing or report false. The constructor subscribes the privacy handlers, so each provider
 * reacts to consent changes from creation on.
 */
using UnityEngine;
using Telretor.Platform;

namespace Telretor
{
    public abstract class Provider
    {
        /// <summary>
        /// Available Provider
        /// </summary>
        public enum Type
        {
            NONE,
            HEYZAP,
            APPLOVIN,
        }

        /// <summary>
        /// Subscribe is virtual and called here, so a subclass override runs before that subclass's
        /// own constructor body and must not rely on fields it sets.
        /// </summary>
        public Provider()
        {
            Subscribe();
        }

        public virtual void Subscribe()
        {
            Events.PrivacyAccepted += OnPrivacyAccepted;
            Events.PrivacyRejected += OnPrivacyRejected;
        }

        /// <summary>
        /// Detaches the same handlers Subscribe attached; overrides should call the base as the
        /// subclasses do.
        /// </summary>
        public virtual void Unsubscribe()
        {
            Events.PrivacyAccepted -= OnPrivacyAccepted;
            Events.PrivacyRejected -= OnPrivacyRejected;
        }

        protected abstract void OnPrivacyAccepted();

        protected abstract void OnPrivacyRejected();

        public abstract void ShowMediations();

        public virtual void ShowPromotion()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.ShowPromotion();
                    break;
            }
        }

        public virtual void ShowSquare(double x = 0, double y = 0)
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.ShowSquare(x, y);
                    // Raises the square-shown event right after the request, without waiting for
                    // Ketchapp to confirm display.
                    Events.OnAdShowed(Ad.Type.SQUARE);
                    break;
            }
        }

        public abstract void ShowBanner();

        public abstract void ShowInterstitial();

        public abstract void ShowIncentivized();

        public abstract void ShowVideo();

        public abstract void HideMediations();

        public virtual void HidePromotion()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.HidePromotion();
                    break;
            }
        }

        public virtual void HideSquare()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.HideSquare();
                    break;
            }
        }

        public abstract void HideBanner();

        public abstract void HideInterstitial();

        public abstract void HideIncentivized();

        public abstract void HideVideo();

        public virtual void FetchPromotion()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.FetchPromotion();
                    break;
            }
        }

        public virtual void FetchSquare()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.FetchSquare();
                    break;
            }
        }

        public abstract void FetchBanner();

        public abstract void FetchInterstitial();

        public abstract void FetchIncentivized();

        public abstract void FetchVideo();

        /// <summary>
        /// Publishers other than KETCHAPP fall through to false.
        /// </summary>
        public virtual bool IsPromotionAvailable()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    return Platform.Ketchapp.IsPromotionAvailable();
            }

            return false;
        }

        public virtual bool IsSquareAvailable()
        {
            switch (Platform.Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    return Platform.Ketchapp.IsSquareAvailable();
            }

            return false;
        }

        public abstract bool IsMediationsAvailable();

        public abstract bool IsBannerAvailable();

        public abstract bool IsInterstitialAvailable();

        public abstract bool IsIncentivizedAvailable();

        public abstract bool IsVideoAvailable();
    }
}
