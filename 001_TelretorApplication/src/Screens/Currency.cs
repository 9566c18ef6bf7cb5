/*
 * Keeps a currency counter on screen in step with CounterManager.values.currency, and shows or
 * hides it as the game changes state: it is shown on menu, finish and pause, hidden on observe,
 * and on game it depends on the scheme. Subscribe wires the handlers and stores this instance, and
 * its child node named "icon", in static fields. Each currency change is drawn by
 * StatesManager.currentState: a quick scale pop in GAME, a delayed step-by-step count-up in GIFT
 * and MISSION, and an immediate update elsewhere.
 */
using UnityEngine;
using Telretor.Platform;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Screens
{
    public class Currency : Screen
    {
        [Header("Currency references")]
        public Text text;
        /// <summary>
        /// Set by Subscribe to the first Node named "icon" found under this screen. It keeps its
        /// earlier value when none matches, and as a static it holds the icon of the last instance
        /// subscribed.
        /// </summary>
        public static Node coinIcon;
        public static Node currencyScreen;

        public override void Subscribe()
        {
            Events.Menu           += OnMenu;
            Events.Game           += OnGame;
            Events.Finish         += OnFinish;
            Events.Pause          += OnPause;
            Events.Observe        += OnObserve;
            Events.CurrencyChanged += OnCurrencyChanged;

            foreach (Node child in transform.GetComponentsInChildren<Node>())
            {
                if (child.gameObject.name == "icon")
                {
                    coinIcon = child;
                    break;
                }
            }

            currencyScreen = this;

            return;
        }

        public override void Unsubscribe()
        {
        }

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

        void OnPause() 
            => Show();

        /// <summary>
        /// Hidden while GeneratorManager.schemeIndex is 7, shown for every other scheme.
        /// </summary>
        protected virtual void OnGame(int parameter)
        {
            if (GeneratorManager.schemeIndex == 7)
                Hide();
            else
                Show();
        }

        void OnObserve(int parameter)
            => Hide();

        protected virtual void OnMenu(int parameter)
            => Show();

        protected virtual void OnFinish(int parameter)
            => Show();

        /// <summary>
        /// prev is the amount before the change; the new amount is always read from
        /// CounterManager.values.currency.
        /// </summary>
        protected virtual void OnCurrencyChanged(int prev)
        {
            switch (StatesManager.currentState)
            {
                case StatesManager.State.GAME:
                    // Earlier text tweens are stopped so the pop always starts from 1.2 and
                    // settles at 1 over 0.1 s, even when changes arrive back to back.
                    text.StopTweens(false);
                    text.SetScale(1.2f);
                    text.Sequence(
                        text.Scale(0.1f, 1f)
                    );
                    text.SetData(CounterManager.values.currency);
                    break;
                case StatesManager.State.GIFT:
                case StatesManager.State.MISSION:
                    // Only a gain is counted up; a loss or no change does nothing in these two
                    // states.
                    if (CounterManager.values.currency > prev)
                    {
                        float delay = 0;

                        if (StatesManager.currentState == StatesManager.State.GIFT)
                            delay = 1.2f;
                        else if (StatesManager.currentState == StatesManager.State.MISSION)
                            delay = 0;

                        // Clears tweens queued on this screen before queuing the new count.
                        StopTweens(false);
                        Sequence(
                            Delay(delay, () =>
                            {
                                int tick = 0;

                                // The step is one twentieth of the gain, at least 1, and the gain
                                // is read when the delay fires. Example: prev 100 and currency 150
                                // give step 2, and values 100, 102 … 150 in 26 ticks 0.02 s apart,
                                // the last at 0.5 s.
                                for (int i = 0; i <= CounterManager.values.currency - prev; i += Mathf.Max(1, (CounterManager.values.currency - prev) / 20))
                                {
                                    int value = i;

                                    Sequence(
                                        Delay(0.02f * tick, () =>
                                        {
                                            text.SetData(prev + value);
                                            text.SetScale(1.05f);
                                            text.Sequence(
                                                text.Scale(0.02f, 1f)
                                            );
                                        })
                                    );

                                    ++tick;
                                }

                                // Runs after the last tick, so the exact final value stays when
                                // the gain is not a multiple of the step.
                                Sequence(Delay(0.02f * tick, () => text.SetData(CounterManager.values.currency)));
                            })
                        );
                    }

                    break;                
                default:
                    text.SetData(CounterManager.values.currency);

                    // The value is set straight away; the 1.2 to 1 pop plays only when the amount
                    // differs from prev.
                    if (prev != CounterManager.values.currency)
                    {
                        text.SetScale(1.2f);
                        text.Sequence(
                            text.Scale(0.1f, 1f)
                        );
                    }

                    break;
            }
        }
    }
}
