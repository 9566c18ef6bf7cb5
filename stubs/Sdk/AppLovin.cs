// Stand-in for the AppLovin SDK's Unity class (global AppLovin): no network. Ads are always loaded;
// a shown interstitial or rewarded ad plays at once and is watched to the end. As the real SDK,
// it reports through a message "onAppLovinEventReceived" to the active scene object named by
// SetUnityAdListener: "DISPLAYEDINTER" then "HIDDENINTER" for an interstitial, and
// "DISPLAYEDREWARDED", "REWARDAPPROVED" then "HIDDENREWARDED" for a rewarded one. Banners show
// nothing.
using UnityEngine;

public static class AppLovin
{
    private const string ListenerMethod = "onAppLovinEventReceived";

    private static string listenerName;

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void InitializeSdk()
    {
    }

    /// <summary>Names the scene object that receives the ad events.</summary>
    public static void SetUnityAdListener(string gameObjectToNotify)
    {
        listenerName = gameObjectToNotify;
    }

    /// <summary>"true" or "false".</summary>
    public static void SetTestAdsEnabled(string enabled)
    {
    }

    /// <summary>"true" or "false".</summary>
    public static void SetMuted(string muted)
    {
    }

    public static void PreloadInterstitial()
    {
    }

    public static void LoadRewardedInterstitial()
    {
    }

    public static bool HasPreloadedInterstitial()
    {
        return true;
    }

    public static bool IsIncentInterstitialReady()
    {
        return true;
    }

    /// <summary>Shows the banner (x and y are the SDK's position codes).</summary>
    public static void ShowAd(float x, float y)
    {
    }

    public static void HideAd()
    {
    }

    public static void ShowInterstitial()
    {
        Notify("DISPLAYEDINTER");
        Notify("HIDDENINTER");
    }

    public static void ShowRewardedInterstitial()
    {
        Notify("DISPLAYEDREWARDED");
        Notify("REWARDAPPROVED");
        Notify("HIDDENREWARDED");
    }

    /// <summary>
    /// Sends the event to the first active live object with the listener's name, as Unity's
    /// native-to-script messages do; nobody hears it if there is none.
    /// </summary>
    private static void Notify(string message)
    {
        if (listenerName == null)
        {
            return;
        }
        foreach (GameObject go in PlayerLoop.LiveObjects().ToArray())
        {
            if (go != null && go.activeInHierarchy && go.name == listenerName)
            {
                PlayerLoop.SendMessageToObject(go, ListenerMethod, message);
                return;
            }
        }
    }
}
