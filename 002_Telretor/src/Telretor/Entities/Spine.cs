/*
 * Drives a SkeletonAnimation component on the same object: it sets and queues animations on
 * tracks, stops, pauses or resumes them, returns the skeleton to its setup pose and switches
 * skins. Each method fetches the component again with GetComponent. The single completeAction
 * field holds the callback of the latest StartAnimation or AddAnimation call, so each call
 * replaces the previous callback. OnSpineComplete runs that callback, and OnSpineEvent passes
 * animation events on to Events as strings. Awake sets up the node's lifecycle and leaves Start
 * empty.
 */
using System;
using DG.Tweening;
using Esoteric.Spine;
using Esoteric.Spine.Unity;
using UnityEngine;

namespace Telretor.Entities
{
    public class Spine : Node
    {
        protected Action completeAction;

        protected override void Awake()
        {
            base.Awake();

            // A node that is not yet created and has disableOnStart set is only destroyed. Any
            // other node is destroyed and then created again.
            if (!isCreated && disableOnStart)
            {
                Destroy(false);
            }
            else
            {
                Destroy(false);

                Create(true);
            }
        }

        /// <summary>
        /// This override does not call base.Start, so the base Start never runs for this type.
        /// </summary>
        protected override void Start()
        {
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected virtual void OnSpineEvent(TrackEntry entry, Esoteric.Spine.Event e)
        {
            Events.OnSpineEvent(e.ToString());
        }

        /// <summary>
        /// The handler stays subscribed and completeAction is not cleared after it runs. So the
        /// same callback runs on every later completion the state raises, until another call
        /// replaces it.
        /// </summary>
        protected virtual void OnSpineComplete(TrackEntry entry)
        {
            if (completeAction != null)
            {
                completeAction();
            }
        }

        public virtual void Reset()
        {
            StopAnimations();

            // If there is no component or its skeleton is still null, the setup-pose reset is
            // skipped, but the tracks are still cleared.
            if (GetComponent<SkeletonAnimation>() && GetComponent<SkeletonAnimation>().skeleton != null)
            {
                GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
                GetComponent<SkeletonAnimation>().skeleton.SetBonesToSetupPose();
                GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
            }
        }

        /// <summary>
        /// Replaces whatever is playing on track index. Each handler is removed before it is added,
        /// so repeated calls leave a single subscription instead of stacking duplicates. A null
        /// action sets completeAction to null, but an earlier Complete subscription stays, and
        /// completion then does nothing.
        /// </summary>
        public virtual void StartAnimation(int index, string name, bool loop, Action action)
        {
            completeAction = action;

            if (GetComponent<SkeletonAnimation>() != null && GetComponent<SkeletonAnimation>().state != null)
            {
                GetComponent<SkeletonAnimation>().state.SetAnimation(index, name, loop);
                GetComponent<SkeletonAnimation>().AnimationState.Event -= OnSpineEvent;
                GetComponent<SkeletonAnimation>().AnimationState.Event += OnSpineEvent;

                if (action != null)
                {
                    GetComponent<SkeletonAnimation>().AnimationState.Complete -= OnSpineComplete;
                    GetComponent<SkeletonAnimation>().AnimationState.Complete += OnSpineComplete;
                }
            }
        }

        /// <summary>
        /// Each shorter overload ends up in the four-argument form: no index means track 0, no loop
        /// means false and no action means null.
        /// </summary>
        public virtual void StartAnimation(int index, string name, Action action)
        {
            StartAnimation(index, name, false, action);
        }

        public virtual void StartAnimation(string name, Action action = null)
        {
            StartAnimation(0, name, false, action);
        }

        public virtual void StartAnimation(int index, string name, bool loop)
        {
            StartAnimation(index, name, loop, null);
        }

        public virtual void StartAnimation(string name, bool loop)
        {
            StartAnimation(0, name, loop);
        }

        public virtual void StartAnimation(string name)
        {
            StartAnimation(0, name, false);
        }

        /// <summary>
        /// Queues the animation after the current entry on the track, with delay 0. This does not
        /// subscribe OnSpineEvent, so events from this animation reach Events only if
        /// StartAnimation subscribed earlier.
        /// </summary>
        public virtual void AddAnimation(int index, string name, bool loop, Action action)
        {
            completeAction = action;

            if (GetComponent<SkeletonAnimation>() != null && GetComponent<SkeletonAnimation>().state != null)
            {
                GetComponent<SkeletonAnimation>().state.AddAnimation(index, name, loop, 0);

                if (action != null)
                {
                    GetComponent<SkeletonAnimation>().AnimationState.Complete -= OnSpineComplete;
                    GetComponent<SkeletonAnimation>().AnimationState.Complete += OnSpineComplete;
                }
            }
        }

        public virtual void AddAnimation(int index, string name, Action action)
        {
            AddAnimation(index, name, false, action);
        }

        public virtual void AddAnimation(string name, Action action = null)
        {
            AddAnimation(0, name, false, action);
        }

        public virtual void AddAnimation(int index, string name, bool loop)
        {
            AddAnimation(index, name, loop, null);
        }

        public virtual void AddAnimation(string name, bool loop)
        {
            AddAnimation(0, name, loop);
        }

        public virtual void AddAnimation(string name)
        {
            AddAnimation(0, name, false);
        }

        /// <summary>
        /// Unlike StopAnimations, this does not check for the component or its state first, so it
        /// needs an initialised SkeletonAnimation.
        /// </summary>
        public virtual void StopAnimation(int index)
        {
            GetComponent<SkeletonAnimation>().state.ClearTrack(index);
        }

        public virtual void StopAnimations()
        {
            if (GetComponent<SkeletonAnimation>() && GetComponent<SkeletonAnimation>().state != null)
            {
                GetComponent<SkeletonAnimation>().state.ClearTracks();
            }
        }

        /// <summary>
        /// A timeScale of 0 freezes each active entry in place; an empty track holds null and is
        /// passed over.
        /// </summary>
        public virtual void PauseAnimations()
        {
            foreach (TrackEntry entry in GetComponent<SkeletonAnimation>().state.Tracks)
            {
                if (entry != null) entry.timeScale = 0f;
            }
        }

        /// <summary>
        /// Sets each entry's timeScale to 1, not to its value before the pause, so an entry that
        /// ran at another speed resumes at normal speed.
        /// </summary>
        public virtual void ResumeAnimations()
        {
            foreach (TrackEntry entry in GetComponent<SkeletonAnimation>().state.Tracks)
            {
                if (entry != null) entry.timeScale = 1f;
            }
        }

        public virtual void SetSkin(string name)
        {
            if (GetComponent<SkeletonAnimation>())
            {
                // SetSlotsToSetupPose runs after SetSkin so the new skin's attachments appear
                // straight away. The skeleton must already exist.
                GetComponent<SkeletonAnimation>().skeleton.SetSkin(name);
                GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
        }
    }
}
