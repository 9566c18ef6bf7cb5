/*
 * Progress bar for the current level. Every frame in GAME, the foreground takes LevelsManager's
 * distance progress; in other states it keeps its last value. A Tutorial event empties the bar
 * unless a bonus level is active. The event subscriptions follow the node's Subscribe and
 * Unsubscribe calls.
 */
using Telretor.Application.Entities;
using Telretor.Entities;
using Telretor.Application.Managers;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Progress : Node
    {
        [Header("Progress references")]
        public Node background;
        public Node foreground;

        public override void Subscribe()
        {
            base.Subscribe();

            Events.Reset += OnReset;
            Events.Tutorial += OnTutorial;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.Reset -= OnReset;
            Events.Tutorial -= OnTutorial;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        void OnTutorial(int parameter)
        {
            if(!PatternManager.isBonusLevel)
                foreground.SetProgress(0);
        }

        /// <summary>
        /// Reset does nothing here; subclasses may override it to add their own reset behaviour.
        /// </summary>
        protected virtual void OnReset()
        {

        }

        protected override void Update()
        {
            base.Update();

            switch (StatesManager.currentState)
            {
                case StatesManager.State.GAME:
                    {
                        foreground.SetProgress(LevelsManager.GetLevelDistanceProgress());
                        
                        break;
                    }
            }
        }
    }
}
