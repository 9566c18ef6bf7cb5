/*
 * Drives the in-race HUD: it shows on the Game event and hides on game over, gift, complete,
 * mission, finish, revive and pause. Unless the previous state was PAUSE, showing replays the room
 * title and "GO!" intro. It then picks between the bonus coin counter, used when
 * GeneratorManager.schemeIndex is 7, and the place texts for every other scheme. Place changes and
 * currency changes update those texts as the race goes on.
 */
using System;
using UnityEngine;
using Telretor.Entities;
using Telretor.Platform;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Screens
{
    public class Game : Screen
    {
        public Text[] positionTexts;
        public Text[] additionalPositionTexts;
        public Text bonusCoinsText;
        public Text roomText;
        public Text startText;

        /// <summary>
        /// Counts CurrencyChanged events, not the amount gained, so a change from 10 to 15 adds 1.
        /// </summary>
        private int coins;

        public override void Subscribe()
        {
            Events.Game                     += OnGame;
            Events.Mission                  += OnMission;
            Events.Gift                     += OnGift;
            Events.GameOver                 += OnGameOver;
            Events.Complete                 += OnComplete;
            Events.Finish                   += OnFinish;
            Events.Revive                   += OnRevive;
            Events.Pause                    += OnPause;
            Events.CharacterPositionChanged += OnCharacterPositionChanged;
            Events.CurrencyChanged          += OnCurrencyChanged;
            Events.LevelStarted             += OnLevelStarted;
        }

        public override void Unsubscribe()
        {
        }

        protected virtual void OnGame(int parameter)
            => Show();

        protected virtual void OnGameOver(int parameter)
            => Hide();

        protected virtual void OnGift(int parameter)
            => Hide();

        /// <summary>
        /// Only scheme 7 clears coins, so in other schemes it keeps counting across levels.
        /// </summary>
        void OnLevelStarted()
        {
            if (GeneratorManager.schemeIndex == 7)
                coins = 0;
        }

        protected virtual void OnComplete(int parameter)
            => Hide();

        protected virtual void OnMission(int parameter)
            => Hide();

        protected virtual void OnFinish(int parameter)
            => Hide();

        protected virtual void OnRevive(int parameter)
            => Hide();
        
        protected virtual void OnPause()
            => Hide();

        /// <summary>
        /// Every place text gets BotsManager.playerPosition and every additional text gets
        /// Math.Position of it, each popping to 1.2 in 0.05 s and back to 1 in 0.15 s.
        /// </summary>
        protected void OnCharacterPositionChanged()
        {
            foreach (Text text in positionTexts)
            {
                text.SetData(BotsManager.playerPosition);

                text.Sequence
                (
                    text.Scale(0.05f, 1.2f),
                    text.Scale(0.15f, 1f)
                );
            }

            foreach (Text text in additionalPositionTexts)
            {
                text.SetData(Math.Position(BotsManager.playerPosition));
                
                text.Sequence
                (
                    text.Scale(0.05f, 1.2f),
                    text.Scale(0.15f, 1f)
                );
            }
        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            // Returning from PAUSE skips the whole block, so resuming neither replays the intro
            // nor resets which counter is shown.
            if (StatesManager.previousState != StatesManager.State.PAUSE)
            {
                roomText.SetScale(0);

                // The room title grows in after 0.3 s, holds 2 s and shrinks away, and is gone
                // about 3.1 s after showing.
                roomText.Sequence
                (
                    roomText.Delay     (0.3f),
                    roomText.Scale     (0.4f, 1f).SetEase(Ease.OutBack),
                    roomText.Delay     (2f),
                    roomText.Scale     (0.4f, 0f).SetEase(Ease.InBack)
                );

                // GO! starts at 0.4 scale, reaches 1 in 0.05 s, holds 0.4 s and shrinks over 0.6
                // s.
                startText.SetScale(0.4f);
                startText.SetData("GO!");

                startText.Sequence
                (
                    startText.Scale     (0.05f,  1f),
                    startText.Delay     (0.4f),
                    startText.Scale     (0.6f,   0f)
                );

                // Indices 7 and 8 clear the title; any index outside 0 to 8 leaves the previous
                // text in place.
                switch (GeneratorManager.schemeIndex)
                {
                    case 0: roomText.SetData("CHILDROOM");     break;
                    case 1: roomText.SetData("KITCHEN");       break;
                    case 2: roomText.SetData("BATHROOM");      break;
                    case 3: roomText.SetData("GARAGE");        break;
                    case 4: roomText.SetData("GARDEN");        break;
                    case 5: roomText.SetData("SHOP");          break;
                    case 6: roomText.SetData("CAVE");          break;
                    case 7: roomText.SetData(string.Empty);    break;
                    case 8: roomText.SetData(string.Empty);    break;
                }

                // Both counters are destroyed first so that only the one for the current scheme is
                // created below; additionalPositionTexts are not created or destroyed here.
                bonusCoinsText.Destroy();

                foreach (Text text in positionTexts)
                    text.Destroy();                

                if (GeneratorManager.schemeIndex == 7)
                {
                    bonusCoinsText.Create();
                    bonusCoinsText.SetData(coins);
                }
                else
                {
                    foreach (Text text in positionTexts)
                    {
                        text.Create();

                        // When BotsManager.playerPosition is 0 the texts show 25 and
                        // Math.Position(25); otherwise they keep their last value.
                        if (BotsManager.playerPosition == 0)
                        {
                            text.SetData(25);                                       
                        }
                    }

                    foreach (Text text in additionalPositionTexts)
                    {
                        if (BotsManager.playerPosition == 0)
                        {
                            text.SetData(Math.Position(25)); 
                        }
                    }
                }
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
        
        void OnCurrencyChanged(int prev)
        {
            coins++;
            bonusCoinsText.SetData(coins);
        }
    }
}
