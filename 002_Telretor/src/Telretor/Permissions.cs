/*
 * Answers privacy-consent questions by switching on the publisher in the shared settings: only the
 * Ketchapp publisher reaches the platform layer, and the Telretor publisher or any other value
 * gets a fixed answer. Acceptance depends on availability, so it is checked only when a consent
 * screen exists.
 */
using Telretor.Platform;

namespace Telretor
{
    public static class Permissions
    {
        /// <summary>
        /// Only Ketchapp releases have a consent screen; every other publisher reports none.
        /// </summary>
        public static bool IsPrivacySettingsAvailable()
        {

            switch (Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    return Platform.Ketchapp.IsPrivacySettingsAvailable();

                case Publisher.Type.TELRETOR:
                    return false;
            }
            return false;
        }

        public static bool IsPrivacySettingsAccepted()
        {

            // With no consent screen, consent counts as given and true is returned, so callers
            // that wait for acceptance are not blocked.
            if (IsPrivacySettingsAvailable())
            {
                switch (Settings.settings.publisher)
                {
                    case Publisher.Type.KETCHAPP:
                        return Platform.Ketchapp.IsPrivacySettingsAccepted();

                    case Publisher.Type.TELRETOR:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing for publishers other than Ketchapp.
        /// </summary>
        public static void ShowPrivacySettings()
        {
            switch (Settings.settings.publisher)
            {
                case Publisher.Type.KETCHAPP:
                    Platform.Ketchapp.ShowPrivacySettings();
                    break;

                case Publisher.Type.TELRETOR:

                    break;
            }
        }

        /// <summary>
        /// Has no body, so it changes nothing for any publisher.
        /// </summary>
        public static void HidePrivacySettings()
        {

        }
    }
}
