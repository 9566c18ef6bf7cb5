/*
 * Runs the countdown before a game starts. The Tutorial event shows the screen, fades the
 * background from 0.7 to 0 over countdownTime, counts 3, 2, 1 on startText and raises OnStartTimer
 * at each step, then switches to the GAME state once countdownTime has passed. The Game event
 * hides the screen. Subscribe and Unsubscribe attach and detach both handlers, so they must be
 * called in pairs.
 */
namespace Telretor.Application.Screens
{
    using UnityEngine.Events;
    using UnityEngine;

    using DG.Tweening;

    using Telretor.Entities;
    using Telretor.Audio;

    public class Tutorial : Screen
    {
        public Node spine;
        public Node bg;
        public Text startText;

        /// <summary>
        /// One value sets the background fade length, the spacing of the counts and the delay
        /// before GAME, so changing it stretches all three together.
        /// </summary>
        private float countdownTime = 1.3f;

        public override void Subscribe()
        {
            Events.Game += OnGame;
            Events.Tutorial += OnTutorial;
        }

        public override void Unsubscribe()
        {
            Events.Game -= OnGame;
            Events.Tutorial -= OnTutorial;
        }
        
        #region Show/Hide listeners
        /// <summary>
        /// These overrides only call the base class and add nothing of their own.
        /// </summary>
        protected override void OnStartShowing()
        {
            base.OnStartShowing();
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
        #endregion

        #region Event handlers
        protected virtual void OnGame(int parameter)
        {
            Hide();
        }

        protected virtual void OnTutorial(int parameter)
        {
            Show();

            bg.SetFade(0.7f);
            bg.Sequence(bg.Fade(countdownTime, 0.0).SetEase(Ease.InCubic));

            // Starts at 4 because the callback decrements before using the value, so the three
            // loops show 3, 2 and 1.
            int time = 4;

            startText.SetScale(0);
            // Each loop runs the callback first and then waits countdownTime / 3, so the three
            // counts fill countdownTime; with 1.3 that is about 0.43 s per count.
            Sequence(Finish(() =>
            {              
                time--;
                Events.OnStartTimer(time);
                startText.SetData(time);
                // Each count pops quickly and then shrinks over 0.7 × countdownTime, about 0.91 s
                // with 1.3, which is longer than the 0.43 s gap, so the shrinking overlaps the
                // next count.
                startText.Sequence(startText.Scale(0.05f, 1.5), startText.Scale(countdownTime * 0.7f, 0).SetEase(Ease.OutCubic));
            }), Delay(countdownTime / 3), Loops(3));
            // Runs alongside the countdown, so the state change lands when the last count's wait
            // ends, at countdownTime.
            Sequence(Delay(countdownTime, () =>
            {
                StatesManager.ChangeState(StatesManager.State.GAME);
            }));

            // The spine is created only when the game came from MENU; coming from any other state
            // destroys it instead.
            if (StatesManager.previousState == StatesManager.State.MENU)
                spine.Create();
            else
                spine.Destroy();
        }
        #endregion
    }
}
