/*
 * Pause menu, shown on the Pause event and hidden by the finish, lose, complete and game over
 * events. Each show rebuilds the layout for bonus or normal levels and writes the player's
 * position. Every button hides the screen before changing state. Continue and restart both lead to
 * TUTORIAL, restart and menu first raise the reset event, and settings opens SETTINGS without a
 * reset.
 */
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Pause : Screen
    {
        public Node container;

        public Node continueButton;
        public Node restartButton;
        public Node menuButton;

        public Text additionalPositionText;
        public Text positionText;

        public Text pauseText;

        public Pause() : base() { }

        public override void Subscribe() {
            Events.Finish += OnFinish;
            Events.Lose += OnLose;
            Events.Complete += OnComplete;
            Events.GameOver += OnGameOver;
            Events.Pause += OnPause;
        }

        public override void Unsubscribe() {}

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            // Bonus levels drop the restart button and the container, show the pause text and move
            // continue and menu to y -150 and -350. Normal levels restore them, with continue at
            // -50 and menu at -450.
            if(PatternManager.isBonusLevel)
            {
                restartButton.Destroy();
                continueButton.SetPosition(0, -150);
                menuButton.SetPosition(0, -350);
                container.Destroy();
                pauseText.Create();
            }
            else
            {
                restartButton.Create();
                continueButton.SetPosition(0, -50);
                menuButton.SetPosition(0, -450);
                container.Create();
                pauseText.Destroy();
            }

            // A position of 0 is shown as 25, so the text never reads 0.
            if (BotsManager.playerPosition == 0)
            {
                positionText.SetData(25);
                additionalPositionText.SetData(Math.Position(25));
            }
            else
            {
                positionText.SetData(BotsManager.playerPosition);
                // Math.Position supplies the companion text for the same number written to
                // positionText.
                additionalPositionText.SetData(Math.Position(BotsManager.playerPosition));
            }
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

        /// <summary>
        /// Hide is called with no callback, so this screen changes no state on these events.
        /// </summary>
        protected virtual void OnFinish(int parameter)
        {
            Hide();
        }

        protected virtual void OnLose(int parameter)
        {
            Hide();
        }

        protected virtual void OnComplete(int parameter)
        {
            Hide();
        }

        protected virtual void OnGameOver(int parameter)
        {
            Hide();
        }

        protected virtual void OnPause()
        {
            Show();
        }

        public void OnSettingsClick()
        {
            Hide(delegate {
                StatesManager.ChangeState(StatesManager.State.SETTINGS);
            });
        }

        /// <summary>
        /// Unlike OnRestartClick, no reset event is raised before entering TUTORIAL.
        /// </summary>
        public void OnContinueClick()
        {
            Hide(delegate {
                StatesManager.ChangeState(StatesManager.State.TUTORIAL);
            });
        }
        
        public void OnRestartClick()
        {
            Hide(delegate {
                Events.OnReset();
                StatesManager.ChangeState(StatesManager.State.TUTORIAL);
            });
        }

        public void OnMenuClick()
        {
            Hide(delegate {
                Events.OnReset();
                StatesManager.ChangeState(StatesManager.State.MENU);
            });
        }
    }
}
