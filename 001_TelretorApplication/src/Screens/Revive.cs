/*
 * Offers a revive when the Revive event fires. It plays the Revive spine animation, raises three
 * bubble events and runs an eight-step countdown. Watching an incentivized ad revives the player
 * into TUTORIAL, while declining or letting the countdown run out hides the screen into MISSION.
 * The loading overlay events share the stop flag with the countdown, freezing both the animation
 * and the count while loading is shown.
 */
using System;
using System.Collections;
using Esoteric.Spine.Unity;
using Telretor;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;
using Telretor.Platform;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Revive : Screen
    {
        public ReviveTimer timer;
        public SkeletonAnimation spine;
        public VideoButton video;
        public Telretor.Entities.Text positionText;
        public Telretor.Entities.Text additionalPositionText;

        /// <summary>
        /// Set while the loading overlay is shown; while it holds, Timer repeats its current step
        /// each second instead of counting down.
        /// </summary>
        bool stop;

        public Revive() : base() { }

        public override void Subscribe()
        {
            Events.Revive += OnRevive;
            Telretor.Events.LoadingShowed += OnLoadingShowed;
            Telretor.Events.LoadingHidden += OnLoadingHidden;
        }

        public override void Unsubscribe()
        {

        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            // Clearing the tracks makes the non-looping Revive animation play from the start on
            // track 0 on every show.
            spine.AnimationState.ClearTracks();
            spine.AnimationState.SetAnimation(0, "Revive", false);
            // Started by name because StopCoroutine(string), used in this class, only stops
            // coroutines started with a string.
            StartCoroutine("BubblesCoroutine");
            StartCoroutine("Timer");
            timer.StartTimer();
            // Restores normal speed in case OnLoadingShowed set it to 0 earlier.
            spine.timeScale = 1f;
            positionText.SetData(BotsManager.playerPosition);
            additionalPositionText.SetData(Math.Position(BotsManager.playerPosition));
            video.EnableInteractions();
        }

        /// <summary>
        /// Raises the bubbles event about 1.2, 2.4 and 3.6 seconds after the show starts; the stop
        /// flag does not pause it.
        /// </summary>
        private IEnumerator BubblesCoroutine()
        {
            yield return new WaitForSeconds(1.2f);
            Events.OnReviveBubbles();
            yield return new WaitForSeconds(1.2f);
            Events.OnReviveBubbles();
            yield return new WaitForSeconds(1.2f);
            Events.OnReviveBubbles();
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();
        }

        protected virtual void OnRevive(int parameter)
        {
            Show();
        }

        private void OnLoadingHidden(Action action)
        {
            stop = false;
            spine.timeScale = 1f;
        }

        private void OnLoadingShowed(Action action)
        {
            // Freezes the spine animation and the countdown together; OnLoadingHidden undoes both.
            stop = true;
            spine.timeScale = 0f;
        }

        public void OnContinueClick()
        {
            Ad.Show(Ad.Type.INCENTIVIZED, delegate (Ad.Result result) {

                switch (result)
                {
                    case Ad.Result.SUCCEED:
                        Events.OnReviveSuccess();
                        // Stopping Timer first keeps it from later hiding the screen into MISSION
                        // after the revive was granted.
                        StopCoroutine("Timer");
                        Hide(delegate {
                            StatesManager.ChangeState(StatesManager.State.TUTORIAL);
                        });
                        break;
                    case Ad.Result.FAILED:
                        Events.OnCurrencyLacked();
                        // Horizontal shake after 0.3 s: +20, -30 and +10 units, netting to 0.
                        video.Sequence(
                        video.Delay(0.3f),
                        video.MoveBy(0.1f, 20f, 0f, 0f),
                        video.MoveBy(0.07f, -30f, 0f, 0f),
                        video.MoveBy(0.05f, 10f, 0f, 0f)
                        );
                        break;
                }
            });
        }

        public void OnNoThanksClick()
        {
            // Stopped before hiding so the countdown cannot issue a second Hide into MISSION.
            StopCoroutine("Timer");
            Hide(delegate {
                StatesManager.ChangeState(StatesManager.State.MISSION);
            });
        }

        public IEnumerator Timer()
        {
            // The first step runs at once and each step waits one second. Without a pause, i = 8
            // to 2 raise seven default ticks over seconds 0 to 6. At second 7, i = 1 raises the
            // final tick and disables the video button. At second 8, i = 0 hides the screen into
            // MISSION.
            for (int i = 8; i >= 0; i--)
            {
                if (stop)
                {
                    // Cancels the loop's decrement, so the same step runs again after the next
                    // one-second wait.
                    i++;
                }
                else if (i > 1)
                {
                    Events.OnReviveDefaultTimer();
                }
                else if (i == 1)
                {
                    Events.OnReviveFinalTimer();
                    // From the final tick on, the ad button takes no input.
                    video.DisableInteractions();
                }
                else if(i <= 0)
                {
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.MISSION);
                    });
                    StopCoroutine("Timer");
                }
                yield return new WaitForSeconds(1);
            }

            Hide(delegate {
                StatesManager.ChangeState(StatesManager.State.MISSION);
            });
        }
    }
}
