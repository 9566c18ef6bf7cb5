/*
 * Offers an incentivized ad when the Observe event fires: the screen opens, fades in the bonus
 * text and pulses the go button. A successful ad raises the succeed and reset events and moves to
 * TUTORIAL after the hide. A failed one raises the currency-lacked event and shakes the button in
 * place. Declining hides first and only then raises the failed and reset events before switching
 * to TUTORIAL.
 */
using DG.Tweening;
using System;
using Telretor;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Platform;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Observe : Screen
    {
        public Telretor.Entities.Node bonusText;
        public Telretor.Entities.Node goButton;

        public Observe() : base() { }

        public override void Subscribe()
        {
            Events.Observe += OnObserve;
        }

        public override void Unsubscribe()
        {

        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            #region
            // Starts fully transparent and fades to full over one second on every show.
            bonusText.SetFade(0f);
            bonusText.Sequence(
                bonusText.Fade(1f, 1f)
                );
            #endregion
            #region
            // The button pops from 0.6 to full size with an OutBack overshoot, and the idle pulse
            // is queued only once that pop finishes.
            goButton.SetScale(0.6f);
            goButton.Sequence(
                goButton.Scale(0.2f, 1f).SetEase(Ease.OutBack),
                goButton.Finish(delegate
                {
                    // Pulse: a 1.5 s pause, then three quick squeezes to 0.95 and 0.85, 0.05 s
                    // apart, repeated through Loops(); once it begins the scale stays between 0.85
                    // and 0.95.
                    goButton.Sequence(
                    goButton.Delay(1.5f),
                    goButton.Scale(0.05f, 0.95f),
                    goButton.Scale(0.05f, 0.85f),
                    goButton.Delay(0.05f),
                    goButton.Scale(0.05f, 0.95f),
                    goButton.Scale(0.05f, 0.85f),
                    goButton.Delay(0.05f),
                    goButton.Scale(0.05f, 0.95f),
                    goButton.Scale(0.05f, 0.85f),
                    goButton.Loops()
                    );
                })
                );
            #endregion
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

        private void OnObserve(int parameter)
        {
            Show();
        }

        public void OnGoClicked()
        {
            // The outcome arrives in the callback; only SUCCEED and FAILED are handled, and any
            // other result leaves the screen as it is.
            Ad.Show(Ad.Type.INCENTIVIZED, delegate (Ad.Result result) {
                switch(result)
                {
                    case Ad.Result.SUCCEED:
                        // These events fire before the hide starts, while the screen is still
                        // visible.
                        Events.OnObserveSucceed();
                        Events.OnReset();
                        Hide(delegate
                        {
                            StatesManager.ChangeState(StatesManager.State.TUTORIAL);
                        });
                        break;
                    case Ad.Result.FAILED:
                        Events.OnCurrencyLacked();
                        // Horizontal shake after a 0.3 s pause: +20, -30 and +10 units, which nets
                        // to 0 and returns the button to its start.
                        goButton.Sequence(
                        goButton.Delay(0.3f),
                        goButton.MoveBy(0.1f, 20f, 0f, 0f),
                        goButton.MoveBy(0.07f, -30f, 0f, 0f),
                        goButton.MoveBy(0.05f, 10f, 0f, 0f)
                        );
                        break;
                }
            });
        }

        public void OnNoThanksClicked()
        {
            // The failed and reset events run inside the hide callback, so they fire only after
            // hiding ends, and before the state change.
            Hide(delegate
            {
                Events.OnObserveFailed();
                Events.OnReset();
                StatesManager.ChangeState(StatesManager.State.TUTORIAL);
            });
        }
    }
}
