/*
 * Base for screens and popups: a Node whose Show and Hide drive a timed lifecycle. Show creates
 * the node, runs OnStartShowing, then runs OnFinishShowing after showingAnimationTime. Hide runs
 * OnStartHiding, then after hidingAnimationTime runs OnFinishHiding, which destroys the node.
 * contentLocked is set while hiding, and optionally while showing, and cleared once showing
 * finishes; subclasses react by overriding LockContent and UnlockContent.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Telretor.Entities;

using DG.Tweening;

namespace Telretor.Presentations
{
    public abstract class Presentation : Node
    {
        [Header("Presentation settings")] public int orderInParent;
        [Header("Presentation settings")] [Range(0, 10)] public float showingAnimationTime;
        [Range(0, 10)] public float hidingAnimationTime;

        [Header("Presentation settings")] public bool disableAnalyticsEvents;
        public bool shouldLockContentOnStartShowing;

        /// <summary>
        /// Each holds one pending callback; a second Hide before hiding finishes replaces
        /// hideAction, because the node still counts as created.
        /// </summary>
        protected Action showAction;
        protected Action hideAction;

        private bool contentLocked;

        protected Presentation()
        {
        }

        public void Show(Action action)
        {
            // Already created: nothing is replayed, and the callback just runs at once.
            if(isCreated == false)
            {
                showAction = action;

                Create(true);

                OnStartShowing();

                // OnFinishShowing is deferred by showingAnimationTime through the Node sequence
                // helpers.
                Sequence
                (
                    Delay(showingAnimationTime),
                    Finish(OnFinishShowing)
                );
            }
            else
            {
                if(action != null)
                {
                    action();
                }
            }
        }

        public void Show()
        {
            Show(null);
        }

        public void Hide(Action action)
        {
            // When the node is not created, this returns without calling action.
            if(isCreated)
            {
                hideAction = action;

                OnStartHiding();

                Sequence
                (
                    Delay(hidingAnimationTime),
                    Finish(OnFinishHiding)
                );
            }
        }

        public void Hide()
        {
            Hide(null);
        }

        /// <summary>
        /// Decides by isCreated, so toggling during a hide animation calls Hide again rather than
        /// Show.
        /// </summary>
        public virtual void Toggle(Action action = null)
        {
            if(isCreated)
            {
                Hide(action);
            }
            else
            {
                Show(action);
            }
        }

        protected virtual void OnStartShowing()
        {
            // Locks when asked to, unless the last hiding left it locked already; otherwise it
            // unlocks, so a presentation starts interactive by default.
            if(shouldLockContentOnStartShowing && contentLocked == false)
            {
                LockContent();
            }
            else if(shouldLockContentOnStartShowing == false)
            {
                UnlockContent();
            }
        }

        protected virtual void OnStartHiding()
        {
            // Content stays locked from here through Destroy.
            if(contentLocked == false)
            {
                LockContent();
            }
        }

        protected virtual void OnFinishShowing()
        {
            // The callback runs before the unlock, so a locked presentation is still locked while
            // it executes.
            if(showAction != null)
            {
                showAction();
                showAction = null;
            }

            if(contentLocked)
            {
                UnlockContent();
            }
        }

        protected virtual void OnFinishHiding()
        {
            if(hideAction != null)
            {
                hideAction();
                hideAction = null;
            }

            // hideAction has already run by this point, before the node is destroyed.
            Destroy();

            if (!disableAnalyticsEvents)
            {
                Events.OnScreenHidden(GetType().Name);
            }
        }

        /// <summary>
        /// Overrides that skip base leave contentLocked unchanged, and the start and finish hooks
        /// rely on that flag.
        /// </summary>
        protected virtual void LockContent()
        {
            contentLocked = true;
        }

        protected virtual void UnlockContent()
        {
            contentLocked = false;
        }
    }
}
