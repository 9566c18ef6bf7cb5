/*
 * Receives Ketchapp SDK callbacks and raises matching Telretor events. A GDPR result becomes a
 * privacy accepted or rejected event. A promotion load result becomes a promotion shown or failed
 * event. Closing the promotion raises promotion hidden. A square becoming ready is received but
 * passed on to nothing.
 */
using Ketchapp;


using UnityEngine;

namespace Telretor.Platform
{
    public class KetchappBehaviour : KetchappCallbackBehaviour
    {
        public override void OnGDPRResult(KetchappPromo.OnGDPRResultArgs result)
        {
            bool defaultValue = true;

            var accepted = result.HasBeenAccepted;

            if (accepted == false)
            {
                Events.OnPrivacyRejected();
            }

            // Because accepted is compared with true here and with false above, each GDPR result
            // raises exactly one of the two privacy events.
            if (accepted == defaultValue)
            {
                Events.OnPrivacyAccepted();
            }
        }

        public override void OnPromotionLoadResult(KetchappPromo.OnPromotionResultArgs result)
        {
            switch (result.PromotionResult)
            {
                case KetchappPromo.OnPromotionResultArgs.PromotionResultEnum.NotloadedPromotionOnly:
                    Events.OnPromotionShowed(false);
                    break;
                case KetchappPromo.OnPromotionResultArgs.PromotionResultEnum.LoadedPromotionOnly:
                    Events.OnPromotionShowed(true);
                    break;
                // AlreadyLoaded raises no event, and neither does any result value not listed in
                // this switch.
                case KetchappPromo.OnPromotionResultArgs.PromotionResultEnum.AlreadyLoaded:
                    break;
                case KetchappPromo.OnPromotionResultArgs.PromotionResultEnum.FailedLoadingPromoAndSquare:
                    Events.OnPromotionFailed();
                    break;
            }
        }

        public override void OnPromotionClosed()
        {
            Events.OnPromotionHidden();
        }

        public override void OnSquareReady()
        {
        }
    }
}
