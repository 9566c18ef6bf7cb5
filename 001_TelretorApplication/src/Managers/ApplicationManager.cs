/*
 * Extends the shared base application manager with this game's start-up and flow. On load it
 * initializes every manager in a fixed order, which is also the order their handlers are added to
 * shared events, then subscribes its own handlers last. Start enters MENU, a pause during GAME
 * switches to PAUSE, and each state change raises game show, hide, reset or resume events. A loss
 * leads, after a delay, to REVIVE while a revive remains or to MISSION otherwise.
 */
using DG.Tweening;
using Telretor;

namespace Telretor.Application.Managers
{
    public class ApplicationManager : Telretor.Managers.ApplicationManager
    {
        protected override void OnApplicationLoaded ()
        {
            base.OnApplicationLoaded ();

            ScenesManager.Initialize ();
            CounterManager.Initialize ();
            AnalyticsManager.Initialize ();
            SettingsManager.Initialize ();
            ElementsManager.Initialize ();
            ObserveManager.Initialize ();
            TelretorAppsManager.Initialize ();
            AdManager.Initialize ();
            StatesManager.Initialize ();
            VibrationManager.Initialize ();
            LevelsManager.Initialize ();
            ItemManager.Initialize ();
            MissionManager.Initialize ();

            GeneratorManager.Initialize ();
            MusicManager.Initialize ();
            SoundManager.Initialize ();

            GiftManager.Initialize ();
            BotsManager.Initialize ();

            Events.Reset += OnReset;
            Events.Lose += OnLose;
            Events.StateChanged += OnStateChanged;
        }

        protected override void OnApplicationStarted ()
        {
            base.OnApplicationStarted ();

            StatesManager.ChangeState (StatesManager.State.MENU);
        }

        protected virtual void OnApplicationFocus ()
        {

        }

        /// <summary>
        /// Only a pause while playing changes state; pausing in any other state keeps it.
        /// </summary>
        protected override void OnApplicationPaused (bool audio)
        {
            base.OnApplicationPaused (audio);

            switch (StatesManager.currentState)
            {
                case StatesManager.State.GAME:
                    {
                        StatesManager.ChangeState (StatesManager.State.PAUSE);
                    }
                    break;
            }
        }

        // States

        protected virtual void OnStateChanged (StatesManager.State state, StatesManager.State previousState, int parameter)
        {
            // Reads StatesManager.currentState and previousState rather than the arguments.
            switch (StatesManager.currentState)
            {
                case StatesManager.State.MENU:
                    {
                        switch (StatesManager.previousState)
                        {
                            // A menu entered from NONE raises Reset before GameShow, so the reset
                            // handlers reload their state first.
                            case StatesManager.State.NONE:
                                {
                                    Events.OnReset ();
                                }
                                break;
                        }

                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.GAME:
                    {
                        switch (StatesManager.previousState)
                        {
                            // Returning from the tutorial resumes play before the game is shown
                            // again.
                            case StatesManager.State.TUTORIAL:
                                {
                                    Events.OnResume ();
                                }
                                break;
                        }

                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.TUTORIAL:
                    {
                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.FINISH:
                    {
                        Events.OnGameShow ();
                    }
                    break;
                // Settings, store and gift hide the game view; every other listed state shows it.
                case StatesManager.State.SETTINGS:
                    {
                        Events.OnGameHide ();
                    }
                    break;
                case StatesManager.State.REVIVE:
                    {
                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.LOSE:
                    {
                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.STORE:
                    {
                        Events.OnGameHide ();
                    }
                    break;
                case StatesManager.State.PAUSE:
                    {
                        Events.OnGameShow ();
                    }
                    break;
                case StatesManager.State.GIFT:
                    {
                        Events.OnGameHide ();
                    }
                    break;
                case StatesManager.State.GAMEOVER:
                    {
                        Events.OnGameShow ();
                    }
                    break;
            }
        }

        private void OnReset ()
        {
            UnityEngine.Resources.UnloadUnusedAssets ();
        }

        /// <summary>
        /// Waits 1.5 seconds, then tests the revive counter with a post-decrement: revive 1 passes
        /// the test and leaves 0, giving REVIVE, while the next loss sees 0, leaves -1 and goes to
        /// MISSION. CounterManager refills the counter to 1 after a game over, finish or complete.
        /// </summary>
        private void OnLose (int parameter)
        {
            Telretor.Pause.Delay (1.5, () =>
            {
                if (CounterManager.values.revive-- > 0)
                {
                    StatesManager.ChangeState (StatesManager.State.REVIVE);
                }
                else
                {
                    StatesManager.ChangeState (StatesManager.State.MISSION);
                }
            });
        }

        /// <summary>
        /// Raises the application Update event once per frame after the base update; BotsManager's
        /// spawning and ranking run from it.
        /// </summary>
        protected override void Update ()
        {
            base.Update ();

            Events.OnUpdate ();
        }
    }
}
