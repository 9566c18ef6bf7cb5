// Stand-in for the Spine runtime (Esoteric.Spine): skeleton, skins, attachments and the animation
// state. No animation data is read: every animation lasts Duration seconds, and the state only keeps
// time, so that the code waiting for an animation to complete goes on.
using System.Collections;
using System.Collections.Generic;

namespace Esoteric.Spine
{
    /// <summary>A list that can be enumerated; the state hands its current entries out in one.</summary>
    public class ExposedList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        internal void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A user event keyed in an animation. The stand-in never raises one.</summary>
    public class Event
    {
    }

    public class Skin
    {
    }

    public abstract class Attachment
    {
    }

    public class RegionAttachment : Attachment
    {
    }

    public class MeshAttachment : Attachment
    {
    }

    public class BoundingBoxAttachment : Attachment
    {
    }

    public class PathAttachment : Attachment
    {
    }

    public class PointAttachment : Attachment
    {
    }

    public class ClippingAttachment : Attachment
    {
    }

    /// <summary>The skeleton's pose; with nothing drawn, setting a skin or a pose changes nothing.</summary>
    public class Skeleton
    {
        public void SetSkin(string skinName)
        {
        }

        public void SetToSetupPose()
        {
        }

        public void SetBonesToSetupPose()
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    /// <summary>One animation played on a track.</summary>
    public class TrackEntry
    {
        /// <summary>Speed of this entry; 0 holds it where it is.</summary>
        public float timeScale = 1f;

        internal readonly string animationName;
        internal readonly bool loop;

        /// <summary>Seconds (of the state's time) still to wait before the entry starts.</summary>
        internal float delay;

        /// <summary>Seconds played.</summary>
        internal float time;

        /// <summary>The time at which Complete is next raised.</summary>
        internal float completeAt = AnimationState.Duration;

        /// <summary>A non-looping entry that has played to its end and holds its last pose.</summary>
        internal bool ended;

        /// <summary>The entry queued to play after this one.</summary>
        internal TrackEntry next;

        /// <summary>Raised each time the animation plays to its end (every loop for a looping one).</summary>
        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry(string animationName, bool loop, float delay)
        {
            this.animationName = animationName;
            this.loop = loop;
            this.delay = delay;
        }

        internal void OnComplete()
        {
            if (Complete != null)
            {
                Complete(this);
            }
        }
    }

    /// <summary>
    /// The animations playing on each track. Stepped by its SkeletonAnimation's Update: an entry
    /// plays for Duration seconds (scaled by its own timeScale), then raises TrackEntry.Complete and
    /// AnimationState.Complete. A looping entry does so every Duration and goes on, unless an entry
    /// is queued after it, which then takes over; a non-looping one ends and holds, and the entry
    /// queued after it starts once its delay has passed.
    /// </summary>
    public class AnimationState
    {
        /// <summary>The length of every animation, in seconds.</summary>
        internal const float Duration = 1f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        /// <summary>Current entry per track index; null where a track is empty.</summary>
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;

        /// <summary>Never raised: the stand-in has no animation data to key events in.</summary>
        public event TrackEntryEventDelegate Event;

        /// <summary>The entries playing now, one per track that is not empty.</summary>
        public ExposedList<TrackEntry> Tracks
        {
            get
            {
                ExposedList<TrackEntry> list = new ExposedList<TrackEntry>();
                foreach (TrackEntry entry in tracks)
                {
                    if (entry != null)
                    {
                        list.Add(entry);
                    }
                }
                return list;
            }
        }

        /// <summary>Plays the animation on the track now, dropping what played or was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, 0f);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track: it starts delay seconds after that
        /// one ends (or, for a looping one, after its current loop). On an empty track it starts
        /// after delay seconds.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, delay > 0f ? delay : 0f);
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count)
            {
                tracks[trackIndex] = null;
            }
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
        }

        /// <summary>Moves every track on by delta seconds.</summary>
        internal void Update(float delta)
        {
            if (delta <= 0f)
            {
                return;
            }
            for (int i = 0; i < tracks.Count; i++)
            {
                UpdateTrack(i, delta);
            }
        }

        private void UpdateTrack(int index, float delta)
        {
            TrackEntry entry = tracks[index];
            while (entry != null)
            {
                if (entry.delay > 0f)
                {
                    if (delta < entry.delay)
                    {
                        entry.delay -= delta;
                        return;
                    }
                    delta -= entry.delay;
                    entry.delay = 0f;
                }
                if (entry.ended)
                {
                    // The queued entry takes over and its delay counts from here.
                    if (entry.next == null)
                    {
                        return;
                    }
                    entry = entry.next;
                    tracks[index] = entry;
                    continue;
                }
                if (entry.timeScale <= 0f)
                {
                    return;
                }
                float untilComplete = (entry.completeAt - entry.time) / entry.timeScale;
                if (delta < untilComplete)
                {
                    entry.time += delta * entry.timeScale;
                    return;
                }
                delta -= untilComplete;
                entry.time = entry.completeAt;
                if (entry.loop)
                {
                    entry.completeAt += Duration;
                }
                else
                {
                    entry.ended = true;
                }

                entry.OnComplete();
                if (Complete != null)
                {
                    Complete(entry);
                }

                // A handler may have set, queued or cleared animations on this track.
                if (index >= tracks.Count || tracks[index] != entry)
                {
                    return;
                }
                if (entry.loop && entry.next != null)
                {
                    entry = entry.next;
                    tracks[index] = entry;
                }
            }
        }
    }
}
