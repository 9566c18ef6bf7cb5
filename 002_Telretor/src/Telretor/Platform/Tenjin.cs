

/*
 * Connects the Tenjin SDK and forwards privacy and ad-removal events to it. Initialize must run
 * first: it gets the instance with the key from Settings.GetTenjinID, connects it, and subscribes
 * handlers that all use that stored instance.
 */
using UnityEngine;

namespace Telretor.Platform
{
    public class Tenjin
    {
        private static BaseTenjin instance;

        public Tenjin()
        {
        }

        public static void Initialize()
        {
            instance = global::Tenjin.getInstance(Settings.GetTenjinID());
            instance.Connect();

            Subscribe();    
        }

        private static void Subscribe()
        {
            Events.PrivacyAccepted += OnPrivacyAccepted;
            Events.PrivacyRejected += OnPrivacyRejected;

            Events.AdEnabled += OnAdEnabled;
            Events.AdDisabled += OnAdDisabled;
        }

        private static void OnPrivacyAccepted()
        {
            instance.OptIn();
        }

        private static void OnPrivacyRejected()
        {
            instance.OptOut();
        }

        private static void OnAdEnabled()
        {
        }

        /// <summary>
        /// Reports ad removal as a transaction: the product ID is the bundle identifier plus .noads
        /// (com.game becomes com.game.noads), in USD, with quantity 1, unit price 0, and no
        /// transaction ID, receipt or signature.
        /// </summary>
        private static void OnAdDisabled()
        {
            instance.Transaction(string.Format("{0}.{1}", Settings.GetApplicationBundle(), "noads"), "USD", 1, 0, null, null, null);
        }
    }
}
