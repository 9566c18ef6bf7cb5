/*
 * Wraps Google Play Games sign-in and the Unity Social API for leaderboards and achievements, and
 * reports outcomes through an optional Result callback. Every public operation first goes through
 * Connect. Connect fails at once when offline, activates the Play Games platform, and then either
 * reuses an existing sign-in or authenticates. Showing and clearing calls connect interactively
 * behind the loading overlay, while reporting calls use a silent automatic connect. After the
 * first attempt in a session, the automatic connect succeeds only if the user is already signed
 * in. connectionAttempted is the only state shared between calls.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Facebook.Unity;

namespace Telretor.Platform
{
    public static class Services
    {
        /// <summary>
        /// NONE is the zero value; the methods here only ever report SUCCEED or FAILED.
        /// </summary>
        public enum Result
        {
            NONE,
            SUCCEED,
            FAILED
        }

        /// <summary>
        /// Set by the first Connect that gets past the offline check; once set, automatic connects
        /// fail at once instead of signing in again, unless the user is signed in.
        /// </summary>
        private static bool connectionAttempted = false;

        /// <summary>
        /// Interactive connect, which may show the loading overlay and sign-in prompt; reports
        /// SUCCEED when signed in and FAILED when offline or when sign-in fails.
        /// </summary>
        public static void ShowLeaderboard(int index, System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("ShowLeaderboard({0})", index));

            Connect(false, (state) =>
            {
                if (state)
                {
                    if (action != null)
                    {
                        action(Result.SUCCEED);
                    }
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        public static void ShowLeaderboards(System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("ShowLeaderboards()"));

            Connect(false, (state) =>
            {
                if (state)
                {
                    Social.ShowLeaderboardUI();

                    if (action != null)
                    {
                        action(Result.SUCCEED);
                    }
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        /// <summary>
        /// Automatic connect, then submits value to the Android leaderboard ID at index in the
        /// settings list; an index outside that list throws inside the connect callback instead of
        /// reporting FAILED.
        /// </summary>
        public static void UpdateLeaderboard(int index, long value, System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("UpdateLeaderboard({0}, {1})", index, value));
            Connect(true, (state) =>
            {
                if (state)
                {
                    Social.ReportScore(value, Settings.GetServicesLeaderboardID(index), (result) =>
                    {
                        if (action != null)
                        {
                            // The final outcome comes from the platform's score callback, not from
                            // the connect.
                            action(result ? Result.SUCCEED : Result.FAILED);
                        }
                    });
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        /// <summary>
        /// Interactive connect whose success or failure is passed straight to action.
        /// </summary>
        public static void ClearLeaderboards(System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("ClearLeaderboards()"));

            Connect(false, (state) =>
            {
                if (state)
                {
                    if (action != null)
                    {
                        action(Result.SUCCEED);
                    }
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        public static void ShowAchievements(System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("ShowAchievements()"));

            Connect(false, (state) =>
            {
                if (state)
                {
                    Social.ShowAchievementsUI();

                    if (action != null)
                    {
                        action(Result.SUCCEED);
                    }
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        /// <summary>
        /// Automatic connect: reports FAILED without prompting once a connect attempt has already
        /// happened in this session, unless the user is signed in.
        /// </summary>
        public static void UpdateAchievement(string id, double value, System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("UpdateAchievement({0}, {1})", id, value));
            Connect(true, (state) =>
            {
                if (state)
                {
                    // id is passed through as given, whereas leaderboards map an index through
                    // Settings; value goes to Social.ReportProgress unchanged.
                    Social.ReportProgress(id, value, (result) =>
                    {
                        if (action != null)
                        {
                            action(result ? Result.SUCCEED : Result.FAILED);
                        }
                    });
                }
                else
                {
                    if (action != null)
                    {
                        action(Result.FAILED);
                    }
                }
            });
        }

        /// <summary>
        /// Interactive connect; state maps directly to SUCCEED or FAILED.
        /// </summary>
        public static void ClearAchievements(System.Action<Result> action = null)
        {
            Deployment.Log("Services", string.Format("ShowAchievements()"));

            Connect(false, (state) =>
            {
                if (action != null)
                {
                    action(state ? Result.SUCCEED : Result.FAILED);
                }
            });
        }

        /// <summary>
        /// automatic=true means a silent sign-in with no loading screen, allowed only before any
        /// earlier connect attempt or while signed in. action is invoked without a null check on
        /// the offline and repeat paths, so callers here always pass one.
        /// </summary>
        private static void Connect(bool automatic, System.Action<bool> action = null)
        {
            Deployment.Log("Services", string.Format("Connect({0})", automatic));

            // The offline check runs before connectionAttempted is set, so a connect made while
            // offline does not use up the single automatic attempt.
            if (Internet.Status() == Internet.Type.NONE)
            {
                action(false);

                Deployment.Log("Services", "Show() skipped because Internet.Status() is Internet.Type.NONE;");
                return;
            }

            // Example: the first automatic call sets connectionAttempted; if its silent sign-in
            // failed, every later automatic call ends here with false until an interactive connect
            // signs the user in.
            if (automatic && connectionAttempted && !State())
            {
                action(false);

                return;
            }

            connectionAttempted = true;

            // Runs on every connect that gets this far, so the Social calls below go through the
            // Play Games platform.
            PlayGamesPlatform.Activate();

            if (State())
            {
                if (action != null)
                {
                    action(true);
                }
            }
            else
            {
                if (!automatic)
                {
                    // Order matters: the overlay is shown before the prompt and hidden before
                    // action runs, so the callback sees the overlay already gone.
                    Events.OnLoadingShowed(() =>
                    {
                        Social.localUser.Authenticate((state) =>
                        {
                            Events.OnLoadingHidden(() =>
                            {
                                if (action != null)
                                {
                                    action(state);
                                }
                            });
                        });
                    });
                }
                else
                {
                    // Silent path: no overlay, and the sign-in result is passed straight through.
                    Social.localUser.Authenticate((state) =>
                    {
                        if (action != null)
                        {
                            action(state);
                        }
                    });
                }
            }
        }

        public static void Disconnect()
        {
        }

        /// <summary>
        /// Read fresh on each call; Connect checks it both before Activate, in the repeat guard,
        /// and after it.
        /// </summary>
        public static bool State()
        {
            return Social.localUser.authenticated;
        }
    }
}
