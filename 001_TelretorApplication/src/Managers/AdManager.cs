/*
 * Ties screen-state changes to the ad platform. OnStateChanged routes MENU, GAME, FINISH and
 * GAMEOVER to handlers that may hide the banner and ask Platform.Ad to run its ad step. Only
 * inside that step's callback do they raise the matching Events.OnMenu, OnGame, OnFinish or
 * OnGameOver, so those application events wait until the platform reports a result. The other
 * subscribed events (tutorial, store, settings, gift, reward, loading shown and hidden) only hide
 * the banner.
 */
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class AdManager
    {
        public static void Initialize ()
        {
            Events.Tutorial += OnTutorial;
            Events.Store += OnStore;
            Events.Settings += OnSettings;
            Events.Gift += OnGift;
            Events.Reward += OnReward;
            Events.LoadingShowed += OnLoadingShowed;
            Events.LoadingHidden += OnLoadingHidden;

            // States
            Events.StateChanged += OnStateChanged;
        }

        /// <summary>
        /// Reached only through OnStateChanged for the MENU state, not by a direct subscription.
        /// </summary>
        private static void OnMenu (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
            // Every result, failure and no ad (NONE) included, forwards the menu event; leaving
            // one out would keep the menu from opening for that result.
            Platform.Ad.OnMenu (result =>
            {
                switch (result)
                {
                    case Platform.Ad.Result.SUCCEED:
                    case Platform.Ad.Result.FAILED:
                    case Platform.Ad.Result.NONE:
                        {
                            Events.OnMenu (parameter);
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Same pattern as OnMenu: the game event is raised from the ad callback for each of the
        /// three listed results.
        /// </summary>
        private static void OnGame (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
            Platform.Ad.OnGame (result =>
            {
                switch (result)
                {
                    case Platform.Ad.Result.SUCCEED:
                    case Platform.Ad.Result.FAILED:
                    case Platform.Ad.Result.NONE:
                        {
                            Events.OnGame (parameter);
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// An ad step runs only when the finish follows COMPLETE or MISSION, the adOnComplete
        /// setting is on and the level counter has reached adOnCompleteCount. With a count of 3,
        /// level 2 skips the ad and raises the finish event at once, as does every other previous
        /// state.
        /// </summary>
        private static void OnFinish (int parameter)
        {
            switch (StatesManager.previousState)
            {
                case StatesManager.State.COMPLETE:
                case StatesManager.State.MISSION:
                    {
                        if ((CounterManager.values.level >= SettingsManager.application.adOnCompleteCount) && SettingsManager.application.adOnComplete)
                        {
                            Platform.Ad.OnFinish (result =>
                            {
                                switch (result)
                                {
                                    case Platform.Ad.Result.SUCCEED:
                                    case Platform.Ad.Result.FAILED:
                                    case Platform.Ad.Result.NONE:
                                        {
                                            Events.OnFinish (parameter);
                                        }
                                        break;
                                }
                            });
                        }
                        else
                        {
                            Events.OnFinish (parameter);
                        }
                    }
                    break;
                default:
                    {
                        Events.OnFinish (parameter);
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaving GAME, REVIVE, LOSE or MISSION goes through the same Platform.Ad.OnFinish step
        /// used for finishes, with no level or setting check; any other previous state raises the
        /// game-over event directly.
        /// </summary>
        private static void OnGameOver (int parameter)
        {
            switch (StatesManager.previousState)
            {
                case StatesManager.State.GAME:
                case StatesManager.State.REVIVE:
                case StatesManager.State.LOSE:
                case StatesManager.State.MISSION:
                    {
                        Platform.Ad.OnFinish (result =>
                        {
                            switch (result)
                            {
                                case Platform.Ad.Result.SUCCEED:
                                case Platform.Ad.Result.FAILED:
                                case Platform.Ad.Result.NONE:
                                    {
                                        Events.OnGameOver (parameter);
                                    }
                                    break;
                            }
                        });
                    }
                    break;
                default:
                    {
                        Events.OnGameOver (parameter);
                    }
                    break;
            }
        }

        /// <summary>
        /// Tutorial, store, settings, gift and reward screens only hide the banner and request no
        /// ad.
        /// </summary>
        private static void OnTutorial (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnStore (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnSettings (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnGift (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnReward (int parameter)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnLoadingShowed (System.Action action)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        private static void OnLoadingHidden (System.Action action)
        {
            Platform.Ad.Hide (Platform.Ad.Type.BANNER);
        }

        /// <summary>
        /// Switches on the new state only, and hands parameter through unchanged to the application
        /// event; OnFinish and OnGameOver read the previous state from StatesManager rather than
        /// from this argument. States not listed here do nothing in this class.
        /// </summary>
        private static void OnStateChanged (StatesManager.State state, StatesManager.State previousState, int parameter)
        {
            switch (state)
            {
                case StatesManager.State.MENU:
                    {
                        OnMenu (parameter);
                    }
                    break;
                case StatesManager.State.GAME:
                    {
                        OnGame (parameter);
                    }
                    break;
                case StatesManager.State.FINISH:
                    {
                        OnFinish (parameter);
                    }
                    break;
                case StatesManager.State.GAMEOVER:
                    {
                        OnGameOver (parameter);
                    }
                    break;
            }
        }
    }
}
