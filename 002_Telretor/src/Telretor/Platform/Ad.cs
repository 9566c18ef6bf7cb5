/*
 * Sends ad requests for banners, squares, promotions, interstitials, rewarded ads, videos and
 * mediations to one provider, which Initialize picks from settings. Each request is checked
 * against the stored enabled/disabled state, the internet status and the display setting for its
 * type. The screen hooks OnMenu, OnGame and OnFinish decide which ads to show, using per-type
 * counters and a time gap. Full-screen ads run behind a loading screen. Show keeps one shared
 * caller callback, and the OnAd* handlers report results to it through OnAdRequestFinished, which
 * releases it once the ad ends. Initialize must run before anything else, because every request
 * goes through the provider it sets.
 */
using System;
using Times = Telretor.Times;


using DG.Tweening;

namespace Telretor.Platform
{
    
    public static class Ad
    {
        /// <summary>
        /// Stored as its int value under states.ad; ENABLED is the default when nothing has been
        /// stored yet.
        /// </summary>
        public enum State
        {
            ENABLED,
            DISABLED,
        }

        /// <summary>
        /// PROMOTION, INTERSTITIAL, INCENTIVIZED and VIDEO are handled as full-screen ads: they
        /// pause the app, arm the 15-second timeout and show a loading screen. BANNER, SQUARE and
        /// MEDIATIONS get none of this.
        /// </summary>
        public enum Type
        {
            NONE,
            MEDIATIONS,
            PROMOTION,
            SQUARE,
            BANNER,
            INTERSTITIAL,
            INCENTIVIZED,
            VIDEO,
        }

        /// <summary>
        /// Sent to the callback given to Show. For a full-screen ad the sequence ends with HIDDEN,
        /// or with FAILED for a promotion, and the callback is then dropped.
        /// </summary>
        public enum Result
        {
            NONE,
            SUCCEED,
            FAILED,
            SHOWED,
            HIDDEN,
        }

        /// <summary>
        /// The fields are used in two ways. banner and promotion act as 0/1 flags that are set once
        /// that ad has shown. square and interstitial count OnFinish calls since their last display
        /// and are compared with configured frequencies.
        /// </summary>
        public struct Counters
        {
            public int interstitial;
            public int promotion;
            public int banner;
            public int square;
        }

        public struct Times
        {
            public int interstitial;
            public int banner;
            public int square;
        }

        /// <summary>
        /// The interstitial field holds the last value of Telretor.Times.Now() recorded when an
        /// interstitial was shown or a rewarded ad succeeded. It starts at zero, so the first time
        /// gap is measured from zero. Only that field is ever written.
        /// </summary>
        public static Counters times;
        /// <summary>
        /// All fields start at zero; Initialize sets interstitial, promotion and banner back to
        /// zero but leaves square as it is.
        /// </summary>
        public static Counters counters;

        /// <summary>
        /// Holds one callback only. Every call to the two-argument Show overload replaces it, even
        /// with null, so a new Show during a pending ad sends the remaining results to the new
        /// caller.
        /// </summary>
        private static Action<Ad.Result> action;

        /// <summary>
        /// Read from storage when the class is first used; SaveState writes it back under the same
        /// key.
        /// </summary>
        public static Ad.State state = (Ad.State) Managers.StorageManager.GetInt("states.ad", (int) Ad.State.ENABLED);
        /// <summary>
        /// Every Show, Hide, Fetch and Available call goes through this object, so it must be set
        /// by Initialize before any of them.
        /// </summary>
        private static Provider provider;

        /// <summary>
        /// Keeps a SUCCEED result for interstitial, incentivized and video ads so it can be
        /// replayed to the callback just before HIDDEN. Until one arrives, and again once it has
        /// been replayed, it is NONE.
        /// </summary>
        private static Result latestResult;

        /// <summary>
        /// Picks the provider from Settings.settings.provider and then attaches the event handlers.
        /// A second call would attach every handler again, so each event would be handled twice.
        /// </summary>
        public static void Initialize()
        {
            Ad.counters.interstitial = 0;
            Ad.counters.promotion = 0;
            Ad.counters.banner = 0;

            switch (Settings.settings.provider)
            {
                case Provider.Type.NONE:
                    Ad.provider = new None();
                    break;

                case Provider.Type.HEYZAP:
                    Ad.provider = new Heyzap();
                    break;

                case Provider.Type.APPLOVIN:
                    Ad.provider = new Applovin();
                    break;
            }

            Subscribe();
        }

        private static void Subscribe()
        {
            Events.ApplicationStarted += new Action(OnApplicationStarted);

            Events.AdShowed           += new Action<Type>(OnAdShowed);
            Events.AdHidden           += new Action<Type>(OnAdHidden);
            Events.AdSucceed          += new Action<Type>(OnAdSucceed);
            Events.AdFailed           += new Action<Type>(OnAdFailed);
            Events.AdEnabled          += new Action(OnAdEnabled);
            Events.AdDisabled         += new Action(OnAdDisabled);

            Events.PromotionShowed    += new Action<bool>(OnPromotionShowed);
            Events.PromotionHidden    += new Action(OnPromotionHidden);
            Events.PromotionFailed    += new Action(OnPromotionFailed);

            Events.AdRequestStarted   += new Action<Type>(OnAdRequestStarted);
            Events.AdRequestFinished  += new Action<Type, Result>(OnAdRequestFinished);
        }

        private static void Unsubscribe()
        {
            
        }

        /// <summary>
        /// Shows a promotion at startup when promotions are set to DISPLAY. A STATIC banner is
        /// shown only if counters.banner is still 0, meaning no banner has been shown since
        /// Initialize.
        /// </summary>
        private static void OnApplicationStarted()
        {
            if (Settings.settings.ad.promotion.display == AdSettings.DisplaySettings.DISPLAY)
            {
                Ad.Show(Type.PROMOTION);
            }

            if(Settings.settings.ad.banner.display == AdSettings.BannerDisplaySettings.STATIC)
            {
                if(Ad.counters.banner == 0) { Ad.Show(Type.BANNER); }
            }
        }

        /// <summary>
        /// The callback gets NONE at once in both states, before any banner request, so the menu
        /// never waits on an ad. When ads are enabled, a DYNAMIC or STATIC_MENU banner is shown
        /// unless counters.banner says one has already shown.
        /// </summary>
        public static void OnMenu(Action<Result> action)
        {
            switch(Ad.state)
            {
                case Ad.State.ENABLED:
                    action.Invoke(Result.NONE);

                    switch (Settings.settings.ad.banner.display)
                    {
                        case AdSettings.BannerDisplaySettings.DYNAMIC:
                        case AdSettings.BannerDisplaySettings.STATIC_MENU:
                            if(Ad.counters.banner == 0) { Ad.Show(Type.BANNER); }
                            break;
                    }
                    break;

                case Ad.State.DISABLED:
                    action.Invoke(Result.NONE);
                    break;
            }
        }

        /// <summary>
        /// NONE is reported at once in both states. When ads are enabled, a DYNAMIC banner is
        /// hidden during play, and a STATIC_GAME banner is shown if none has shown yet.
        /// </summary>
        public static void OnGame(Action<Result> action)
        {
            switch(Ad.state)
            {
                case Ad.State.ENABLED:
                    action.Invoke(Result.NONE);

                    switch(Settings.settings.ad.banner.display)
                    {
                        case AdSettings.BannerDisplaySettings.DYNAMIC:
                            Ad.Hide(Type.BANNER);
                            break;

                        case AdSettings.BannerDisplaySettings.STATIC_GAME:
                            if(Ad.counters.banner == 0) { Ad.Show(Type.BANNER); }
                            break;
                    }
                    break;

                case Ad.State.DISABLED:
                    action.Invoke(Result.NONE);
                    break;
            }
        }

        /// <summary>
        /// Chooses at most one ad at the end of a round, checking a square first, then a first
        /// promotion, then an interstitial. A promotion or interstitial takes over the callback; in
        /// every other case NONE is reported.
        /// </summary>
        public static void OnFinish(Action<Result> action)
        {
            switch (Ad.state)
            {
                case Ad.State.ENABLED:
                    switch(Settings.settings.ad.banner.display)
                    {
                        case AdSettings.BannerDisplaySettings.DYNAMIC:
                        case AdSettings.BannerDisplaySettings.STATIC_FINISH:
                            if(Ad.counters.banner == 0) { Ad.Show(Type.BANNER); }
                            break;
                    }

                    if(Settings.settings.ad.square.display == AdSettings.DisplaySettings.DISPLAY)
                    {
                        // Worked example with frequency 3: the second finish (counter 2)
                        // prefetches a square, and the third (counter 3) shows it if it is
                        // available. The counter goes back to 0 only in OnAdShowed, so while no
                        // square is available it keeps rising and every later finish tries again.
                        Ad.counters.square += 1;

                        if(Ad.counters.square == Settings.settings.ad.square.frequency - 1)
                        {
                            Ad.Fetch(Type.SQUARE);
                        }

                        if(Ad.counters.square >= Settings.settings.ad.square.frequency && Ad.Available(Type.SQUARE))
                        {
                            // The square does not take over the callback: NONE is reported right
                            // away and the promotion and interstitial checks are skipped.
                            Ad.Show(Type.SQUARE, 3, 2.8);
                            action.Invoke(Result.NONE);

                            return;
                        }
                    }

                    if(Settings.settings.ad.promotion.display == AdSettings.DisplaySettings.DISPLAY)
                    {
                        // OnAdShowed sets counters.promotion to 1 when a promotion shows, so this
                        // branch runs only until the first promotion since Initialize has shown.
                        if(Ad.counters.promotion == 0)
                        {
                            Ad.Show(Type.PROMOTION, action);

                            return;
                        }
                    }

                    switch(Settings.settings.ad.interstitial.display)
                    {
                        case AdSettings.DisplaySettings.NONE:
                            break;

                        case AdSettings.DisplaySettings.DISPLAY:
                            Ad.counters.interstitial += 1;

                            // Both conditions must hold. Worked example with frequency 3 and time
                            // 60: the third finish shows an interstitial only if
                            // Telretor.Times.Now() minus times.interstitial is more than 60.
                            // Otherwise the counter keeps growing and every later finish checks
                            // the time again.
                            if(Ad.counters.interstitial >= Settings.settings.ad.interstitial.frequency && (Telretor.Times.Now()) - Ad.times.interstitial > Settings.settings.ad.interstitial.time)
                            {
                                Ad.Show(Type.INTERSTITIAL, action);

                                return;
                            }
                        break;
                    }
                    
                    // Reached when no ad took over the callback, including when interstitials are
                    // set to NONE or the frequency or time check failed.
                    action.Invoke(Result.NONE);
                    break;

                case Ad.State.DISABLED:
                    action.Invoke(Result.NONE);
                    break;
            }
        }

        /// <summary>
        /// When a full-screen ad appears, the app is told it paused, with false for audio. The
        /// ad.pause timeout armed in OnAdRequestStarted is cancelled, so an ad that is on screen is
        /// not later reported as failed.
        /// </summary>
        private static void OnAdShowed(Type type)
        {
            switch(type)
            {
                case Type.PROMOTION:
                case Type.INTERSTITIAL:
                case Type.INCENTIVIZED:
                case Type.VIDEO:
                    Events.OnApplicationPaused(false);
                    DOTween.Kill("ad.pause", false);
                    break;
            }

            // Resets the counter for the type that showed. An INCENTIVIZED show also resets the
            // interstitial count, so a rewarded ad delays the next OnFinish interstitial by a full
            // frequency cycle.
            switch (type)
            {
                case Type.PROMOTION:
                    Ad.counters.promotion = 1;
                    break;

                case Type.BANNER:
                    Ad.counters.banner = 1;
                    break;

                case Type.SQUARE:
                    Ad.counters.square = 0;
                    break;

                case Type.INTERSTITIAL:
                    Ad.counters.interstitial = 0;
                    Ad.times.interstitial = Telretor.Times.Now();
                    break;

                case Type.INCENTIVIZED:
                    Ad.counters.interstitial = 0;
                    break;
            }

            // Passes SHOWED on to OnAdRequestFinished, which forwards it to the callback.
            Events.OnAdRequestFinished(type, Result.SHOWED);

            Deployment.Log("Ad", string.Format("OnAdShowed({0})", type));
        }

        /// <summary>
        /// Reports HIDDEN before resuming the app for full-screen types. The callback itself runs
        /// later, when the loading screen has hidden.
        /// </summary>
        private static void OnAdHidden(Type type)
        {
            Events.OnAdRequestFinished(type, Result.HIDDEN);

            switch(type)
            {
                case Type.PROMOTION:
                case Type.INTERSTITIAL:
                case Type.INCENTIVIZED:
                case Type.VIDEO:
                    Events.OnApplicationResumed();
                    break;
            }

            Deployment.Log("Ad", string.Format("OnAdHidden({0})", type));
        }

        /// <summary>
        /// A rewarded success counts as an interstitial display for pacing: the interstitial
        /// counter is reset and times.interstitial is set to now. The next OnFinish interstitial
        /// therefore has to wait for both the frequency and the time gap.
        /// </summary>
        private static void OnAdSucceed(Type type)
        {
            Events.OnAdRequestFinished(type, Result.SUCCEED);

            switch(type)
            {
                case Type.INCENTIVIZED:
                    Ad.counters.interstitial = 0;
                    Ad.times.interstitial = Telretor.Times.Now();
                    break;
            }

            Deployment.Log("Ad", string.Format("OnAdSucceed({0})", type));
        }

        private static void OnAdEnabled()
        {
            
        }

        /// <summary>
        /// Disabling ads takes down the banner only; any full-screen ad already on screen is left
        /// alone.
        /// </summary>
        private static void OnAdDisabled()
        {
            Ad.Hide(Type.BANNER);
        }

        /// <summary>
        /// Only reports FAILED. For full-screen types, OnAdRequestFinished then ends the callback
        /// after the loading screen hides.
        /// </summary>
        private static void OnAdFailed(Type type)
        {
            Events.OnAdRequestFinished(type, Result.FAILED);

            Deployment.Log("Ad", string.Format("OnAdFailed({0})", type));
        }

        /// <summary>
        /// The shared showed path runs first and pauses with false for audio; the second pause here
        /// passes the promotion's own audio flag.
        /// </summary>
        private static void OnPromotionShowed(bool audio)
        {
            Ad.OnAdShowed(Type.PROMOTION);

            Events.OnApplicationPaused(audio);

            Deployment.Log("Ad", string.Format("OnPromotionShowed({0})", audio));
        }

        /// <summary>
        /// The shared hidden path reports HIDDEN and resumes for PROMOTION, then the app is resumed
        /// here as well.
        /// </summary>
        private static void OnPromotionHidden()
        {
            Ad.OnAdHidden(Type.PROMOTION);

            Events.OnApplicationResumed();

            Deployment.Log("Ad", "OnPromotionHidden()");
        }

        private static void OnPromotionFailed()
        {
            Ad.OnAdFailed(Type.PROMOTION);

            Deployment.Log("Ad", "OnPromotionFailed()");
        }

        /// <summary>
        /// For full-screen types, arms a 15-second delay tagged ad.pause. If OnAdShowed does not
        /// cancel it first, the ad is reported as failed and then as hidden, which ends the request
        /// as if the provider had failed.
        /// </summary>
        private static void OnAdRequestStarted(Type type)
        {
            switch(type)
            {
                case Type.PROMOTION:
                case Type.INTERSTITIAL:
                case Type.INCENTIVIZED:
                case Type.VIDEO:
                    // The type is captured by the closure, so the timeout reports the type that
                    // started this request even if a later request starts meanwhile.
                    Pause.Delay(15.0, "ad.pause", () =>
                    {
                        Events.OnAdFailed(type);
                        Events.OnAdHidden(type);
                    });
                    break;
            }

            Deployment.Log("Ad", string.Format("OnAdRequestStarted({0})", type));
        }

        /// <summary>
        /// Turns a type and result into callback calls. Promotions pass SHOWED and SUCCEED on at
        /// once, and deliver HIDDEN or FAILED after the loading screen hides. Interstitial,
        /// incentivized and video hold SUCCEED back, end a failure with FAILED then HIDDEN, and end
        /// a normal close with the held result then HIDDEN.
        /// </summary>
        private static void OnAdRequestFinished(Type type, Result result)
        {
            switch(type)
            {
                case Type.PROMOTION:
                    if(result == Result.HIDDEN || result == Result.FAILED)
                    {
                        // The callback is read when the loading screen hides, not now, so it is
                        // whatever Ad.action holds at that time.
                        Events.OnLoadingHidden(delegate 
                        {
                            if(Ad.action != null)
                            {
                                switch(result)
                                {
                                    case Result.SHOWED:
                                        Ad.action.Invoke(Result.SHOWED);
                                        break;

                                    case Result.HIDDEN:
                                        Ad.action.Invoke(Result.HIDDEN);
                                        Ad.action = null;
                                        break;

                                    case Result.SUCCEED:
                                        Ad.action.Invoke(Result.SUCCEED);
                                        break;

                                    case Result.FAILED:
                                        Ad.action.Invoke(Result.FAILED);
                                        Ad.action = null;
                                        break;
                                }
                            }
                        });

                        break;
                    }

                    // SHOWED and SUCCEED reach the promotion callback at once; the callback is
                    // kept for the later HIDDEN or FAILED.
                    if(Ad.action != null)
                    {
                        Ad.action.Invoke(result);
                    }
                    break;

                case Type.INTERSTITIAL:
                case Type.INCENTIVIZED:
                case Type.VIDEO:
                    switch(result)
                    {
                        case Result.SUCCEED:
                            // Held back here; the HIDDEN path passes it on just before HIDDEN, so
                            // the caller hears of the reward only after the ad has closed.
                            Ad.latestResult = result;
                            break;

                        case Result.FAILED:
                            // Clearing the callback after FAILED means the HIDDEN that follows a
                            // timeout finds it null, so the caller gets FAILED and HIDDEN once,
                            // not twice.
                            Events.OnLoadingHidden(delegate
                            {
                                if(Ad.action != null)
                                {
                                    Ad.action.Invoke(Result.FAILED);
                                    Ad.action.Invoke(Result.HIDDEN);
                                }

                                Ad.action = null;
                            });
                            break;

                        case Result.SHOWED:
                            if(Ad.action != null)
                            {
                                Ad.action.Invoke(result);
                            }
                        break;

                        default:
                            // This handles HIDDEN, and also NONE, which is never raised here. The
                            // callback receives latestResult and then HIDDEN. latestResult is
                            // cleared then, so a later ad does not replay an old SUCCEED.
                            Events.OnLoadingHidden(delegate
                            {
                                if(Ad.action != null)
                                {
                                    // If no SUCCEED arrived, this passes NONE, so an ad closed
                                    // without a reward gives the callback NONE then HIDDEN instead
                                    // of SUCCEED then HIDDEN.
                                    Ad.action.Invoke(Ad.latestResult);
                                    Ad.action.Invoke(result);
                                }

                                Ad.action = null;
                                Ad.latestResult = Result.NONE;
                            });
                            break;
                    }
                    break;
            }

            switch(type)
            {
                case Type.PROMOTION:
                case Type.INTERSTITIAL:
                case Type.INCENTIVIZED:
                case Type.VIDEO:
                    // Stops any 15-second repeaters still polling for availability, since the
                    // request has reached a result.
                    DOTween.Kill("ad.promotion.pause", false);
                    DOTween.Kill("ad.interstitial.pause", false);
                    DOTween.Kill("ad.video.pause", false);
                    DOTween.Kill("ad.incentivized.pause", false);
                    break;
            }

            Deployment.Log("Ad", string.Format("OnAdRequestFinished({0}, {1})", type, result));
        }

        /// <summary>
        /// This overload is used for positioned squares. It never sets Ad.action and has no
        /// internet check. When ads are enabled it raises the request-started event for any type,
        /// but only SQUARE is then shown.
        /// </summary>
        public static void Show(Type type, double x, double y)
        {
            Deployment.Log("Ad", string.Format("Show({0}, {1}, {2})", type, x, y));

            switch(Ad.state)
            {
                case State.ENABLED:
                    Events.OnAdRequestStarted(type);
                    break;

                case State.DISABLED:
                    Deployment.Log("Ad", "Show() skipped because Ad.state is Ad.State.DISABLED;");
                    break;
            }

            switch(Ad.state)
            {
                case State.ENABLED:
                    switch(type)
                    {
                        case Type.SQUARE:
                            Ad.ShowSquare(x, y);
                            break;
                    }
                break;
            }
        }

        /// <summary>
        /// Offline, the callback gets FAILED then HIDDEN at once. When ads are disabled, promotion,
        /// interstitial and video report NONE and stop; banner and square do nothing; incentivized
        /// and mediations still go through the last switch.
        /// </summary>
        public static void Show(Type type, Action<Result> action = null)
        {
            Deployment.Log("Ad", string.Format("Show({0})", type));

            // The callback is stored before any check, so even a request that is then skipped
            // replaces the previous callback.
            Ad.action = action;

            switch(Internet.Status())
            {
                case Internet.Type.NONE:
                    Deployment.Log("Ad", "Show() skipped because Internet.Status() is Internet.Type.NONE;");

                    if (action != null)
                    {
                        action.Invoke(Result.FAILED);
                        action.Invoke(Result.HIDDEN);
                    }
                    return;
            }

            switch(Ad.state)
            {
                case Ad.State.DISABLED:
                    switch(type)
                    {
                        case Type.PROMOTION:
                        case Type.INTERSTITIAL:
                        case Type.VIDEO:
                            if(action != null)
                            {
                                action.Invoke(Result.NONE);
                            }

                            return;
                    }
                    break;
            }

            switch(Ad.state)
            {
                case Ad.State.ENABLED:
                    switch(type)
                    {
                        case Type.PROMOTION:

                            // As for the other full-screen ads, the request-started event arms the
                            // 15-second timeout, so a promotion that never becomes available
                            // fails and the loading screen closes; its result stops the polling.
                            Events.OnLoadingShowed(delegate
                            {
                                Events.OnAdRequestStarted(type);

                                if(Ad.IsPromotionAvailable())
                                {
                                    Ad.ShowPromotion();
                                }
                                else
                                {
                                    Ad.FetchPromotion();

                                    Pause.Repeat(15, "ad.promotion.pause", delegate
                                    {
                                        if(Ad.IsPromotionAvailable())
                                        {
                                            DOTween.Kill("ad.promotion.pause", false);

                                            Ad.ShowPromotion();
                                        }
                                    });
                                }
                            });

                            break;

                        case Type.SQUARE:
                            Ad.ShowSquare();
                        break;

                        case Type.BANNER:
                            Ad.ShowBanner();
                        break;

                        case Type.INTERSTITIAL:
                            // Runs once the loading screen is up. If an interstitial is cached it
                            // shows at once. Otherwise it is fetched and a 15-second repeater
                            // checks for it, stopping itself when the ad is available; the result
                            // handler kills the repeater when any full-screen result arrives.
                            Events.OnLoadingShowed(delegate
                            {
                                Events.OnAdRequestStarted(type);

                                if (Ad.IsInterstitialAvailable())
                                {
                                    Ad.ShowInterstitial();
                                }
                                else
                                {
                                    Ad.FetchInterstitial();

                                    Pause.Repeat(15, "ad.interstitial.pause", delegate
                                    {
                                        if(Ad.IsInterstitialAvailable())
                                        {
                                            DOTween.Kill("ad.interstitial.pause", false);

                                            Ad.ShowInterstitial();
                                        }
                                    });
                                }
                            });

                            break;

                        // Same flow as the interstitial; the availability check here depends on
                        // the incentivized display setting.
                        case Type.VIDEO:
                            Events.OnLoadingShowed(delegate
                            {
                                Events.OnAdRequestStarted(type);

                                if(Ad.IsVideoAvailable())
                                {
                                    Ad.ShowVideo();
                                }
                                else
                                {
                                    Ad.FetchVideo();

                                    Pause.Repeat(15, "ad.video.pause", delegate
                                    {
                                        if(Ad.IsVideoAvailable())
                                        {
                                            DOTween.Kill("ad.video.pause", false);

                                            Ad.ShowVideo();
                                        }
                                    });
                                }
                            });

                        break;
                    }
                break;
            }

            // This switch does not look at Ad.state, so mediations and incentivized ads are
            // offered even while ads are disabled.
            switch(type)
            {
                case Type.MEDIATIONS:
                    Ad.ShowMediations();
                    break;

                case Type.INCENTIVIZED:
                    Events.OnLoadingShowed(delegate
                    {
                        Events.OnAdRequestStarted(type);

                        // This returns false whenever incentivized display is not DISPLAY. In that
                        // case the repeater keeps polling until the timeout's FAILED result kills
                        // it.
                        if(Ad.IsIncentivizedAvailable())
                        {
                            Ad.ShowIncentivized();
                        }
                        else
                        {
                            Ad.FetchIncentivized();

                            Pause.Repeat(15, "ad.incentivized.pause", delegate
                            {
                                if(Ad.IsIncentivizedAvailable())
                                {
                                    DOTween.Kill("ad.incentivized.pause", false);

                                    Ad.ShowIncentivized();
                                }
                            });
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Passes straight to the provider with no state or internet check. It leaves Ad.action and
        /// the counters unchanged, so counters.banner stays 1 after a banner is hidden.
        /// </summary>
        public static void Hide(Type type, Action<Result> action = null)
        {
            switch(type)
            {
                case Type.MEDIATIONS:
                    Ad.HideMediations();
                    break;

                case Type.PROMOTION:
                    Ad.HidePromotion();
                    break;

                case Type.SQUARE:
                    Ad.HideSquare();
                break;

                case Type.BANNER:
                    Ad.HideBanner();
                break;

                case Type.INTERSTITIAL:
                    Ad.HideInterstitial();
                break;

                case Type.INCENTIVIZED:
                    Ad.HideIncentivized();
                break;

                case Type.VIDEO:
                    Ad.HideVideo();
                break;
            }
        }

        /// <summary>
        /// Nothing is fetched while offline. Square, banner, interstitial and video are fetched
        /// only when ads are enabled; promotion and incentivized are fetched in either state;
        /// MEDIATIONS and NONE fetch nothing.
        /// </summary>
        public static void Fetch(Type type)
        {
            switch(Internet.Status())
            {
                case Internet.Type.NONE:
                    return;
            }

            switch(Ad.state)
            {
                case Ad.State.ENABLED:
                    switch(type)
                    {
                        case Type.SQUARE:
                            Ad.FetchSquare();
                            break;

                        case Type.BANNER:
                            Ad.FetchBanner();
                            break;

                        case Type.INTERSTITIAL:
                            Ad.FetchInterstitial();
                            break;

                        case Type.VIDEO:
                            Ad.FetchVideo();
                            break;
                    }
                break;
            }

            switch(type)
            {
                case Type.PROMOTION:
                    Ad.FetchPromotion();
                break;

                case Type.INCENTIVIZED:
                    Ad.FetchIncentivized();
                break;
            }
        }

        /// <summary>
        /// Asks the provider directly, without the display-setting check that
        /// IsIncentivizedAvailable and IsVideoAvailable add. NONE, and any type not listed, returns
        /// false.
        /// </summary>
        public static bool Available(Type type)
        {
            switch(type)
            {
                case Type.MEDIATIONS:
                    return Ad.provider.IsMediationsAvailable();

                case Type.PROMOTION:
                    return Ad.provider.IsPromotionAvailable();

                case Type.SQUARE:
                    return Ad.provider.IsSquareAvailable();

                case Type.BANNER:
                    return Ad.provider.IsBannerAvailable();

                case Type.INTERSTITIAL:
                    return Ad.provider.IsInterstitialAvailable();

                case Type.INCENTIVIZED:
                    return Ad.provider.IsIncentivizedAvailable();

                case Type.VIDEO:
                    return Ad.provider.IsVideoAvailable();

                default:
                    return false;
            }
        }

        private static void ShowMediations()
        {
            Ad.provider.ShowMediations();
        }

        /// <summary>
        /// The Show* helpers check the display setting as a last gate. With a setting of NONE, a
        /// full-screen request shows nothing, and only the 15-second timeout ends it.
        /// </summary>
        private static void ShowPromotion()
        {
            switch(Settings.settings.ad.promotion.display)
            {
                case AdSettings.DisplaySettings.NONE:
                    break;

                case AdSettings.DisplaySettings.DISPLAY:
                    Ad.provider.ShowPromotion();
                    break;
            }
        }

        /// <summary>
        /// The parameterless Show path uses the default position (0, 0); positioned squares come
        /// through the other overload.
        /// </summary>
        private static void ShowSquare(double x = 0, double y = 0)
        {
            switch(Settings.settings.ad.square.display)
            {
                case AdSettings.DisplaySettings.NONE:
                    break;

                case AdSettings.DisplaySettings.DISPLAY:
                    Ad.provider.ShowSquare(x, y);
                    break;
            }
        }

        /// <summary>
        /// Any banner mode other than NONE is shown here; the modes differ only in which screen
        /// hooks request a banner.
        /// </summary>
        private static void ShowBanner()
        {
            switch(Settings.settings.ad.banner.display)
            {
                case AdSettings.BannerDisplaySettings.NONE:
                    break;

                default:
                    Ad.provider.ShowBanner();
                    break;
            }
        }

        private static void ShowInterstitial()
        {
            switch(Settings.settings.ad.interstitial.display)
            {
                case AdSettings.DisplaySettings.NONE:
                    break;

                case AdSettings.DisplaySettings.DISPLAY:
                    Ad.provider.ShowInterstitial();
                    break;
            }
        }

        private static void ShowIncentivized()
        {
            switch(Settings.settings.ad.incentivized.display)
            {
                case AdSettings.DisplaySettings.NONE:
                    break;

                case AdSettings.DisplaySettings.DISPLAY:
                    Ad.provider.ShowIncentivized();
                    break;
            }
        }

        private static void ShowVideo()
        {
            switch(Settings.settings.ad.incentivized.display)
            {
                case AdSettings.DisplaySettings.NONE:
                    break;

                case AdSettings.DisplaySettings.DISPLAY:
                    Ad.provider.ShowIncentivized();
                    break;
            }
        }

        /// <summary>
        /// The Hide*, Fetch* and first three Is*Available helpers pass straight to the provider
        /// with no setting checks.
        /// </summary>
        private static void HideMediations()
        {
            Ad.provider.HideMediations();
        }

        private static void HidePromotion()
        {
            Ad.provider.HidePromotion();
        }

        private static void HideSquare()
        {
            Ad.provider.HideSquare();
        }

        private static void HideBanner()
        {
            Ad.provider.HideBanner();
        }

        private static void HideInterstitial()
        {
            Ad.provider.HideInterstitial();
        }

        private static void HideIncentivized()
        {
            Ad.provider.HideIncentivized();
        }

        private static void HideVideo()
        {
            Ad.provider.HideVideo();
        }

        private static void FetchPromotion()
        {
            Ad.provider.FetchPromotion();
        }

        private static void FetchSquare()
        {
            Ad.provider.FetchSquare();
        }

        private static void FetchBanner()
        {
            Ad.provider.FetchBanner();
        }

        private static void FetchInterstitial()
        {
            Ad.provider.FetchInterstitial();
        }

        private static void FetchIncentivized()
        {
            Ad.provider.FetchIncentivized();
        }

        private static void FetchVideo()
        {
            Ad.provider.FetchVideo();
        }

        private static bool IsPromotionAvailable()
        {
            return Ad.provider.IsPromotionAvailable();
        }

        private static bool IsSquareAvailable()
        {
            return Ad.provider.IsSquareAvailable();
        }

        private static bool IsBannerAvailable()
        {
            return Ad.provider.IsBannerAvailable();
        }

        private static bool IsInterstitialAvailable()
        {
            return Ad.provider.IsInterstitialAvailable();
        }

        /// <summary>
        /// Reports unavailable whenever incentivized display is not DISPLAY, whatever the provider
        /// says.
        /// </summary>
        private static bool IsIncentivizedAvailable()
        {
            switch(Settings.settings.ad.incentivized.display)
            {
                case AdSettings.DisplaySettings.DISPLAY:
                    return Ad.provider.IsIncentivizedAvailable();
            }

            return false;
        }

        /// <summary>
        /// Depends on the incentivized display setting as well, so turning rewarded ads off makes
        /// videos unavailable too.
        /// </summary>
        private static bool IsVideoAvailable()
        {
            switch(Settings.settings.ad.incentivized.display)
            {
                case AdSettings.DisplaySettings.DISPLAY:
                    return Ad.provider.IsVideoAvailable();
            }

            return false;
        }

        /// <summary>
        /// When the state is unchanged nothing happens: no event is raised and nothing is written.
        /// Otherwise the state is set, the matching enabled or disabled event is raised, and the
        /// state is saved. The current state is returned either way.
        /// </summary>
        public static State ChangeState(State state)
        {
            if(Ad.state != state)
            {
                Ad.state = state;

                switch(state)
                {
                    case State.ENABLED:
                        Events.OnAdEnabled();
                        break;

                    case Ad.State.DISABLED:
                        Events.OnAdDisabled();
                        break;
                }

                Deployment.Log("Ad", string.Format("ChangeState({0})", state));

                Ad.SaveState();
            }

            return Ad.state;
        }

        /// <summary>
        /// Unlike ChangeState, this always flips the state, raises the matching event and saves.
        /// </summary>
        public static State ToggleState()
        {
            switch(Ad.state)
            {
                case State.ENABLED:
                    Ad.state = State.DISABLED;
                    Events.OnAdDisabled();
                    break;

                case State.DISABLED:
                    Ad.state = State.ENABLED;
                    Events.OnAdEnabled();
                    break;
            }

            Deployment.Log("Ad", "ToggleState");

            Ad.SaveState();

            return Ad.state;
        }

        /// <summary>
        /// Writes under states.ad, the key the state field is read from at startup, and saves
        /// storage at once so the choice survives a restart.
        /// </summary>
        private static void SaveState()
        {
            Managers.StorageManager.SetInt("states.ad", (int) Ad.state);
            Managers.StorageManager.Save();

            Deployment.Log("Ad", "SaveState");
        }
    }
}
