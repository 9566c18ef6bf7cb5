// Stand-in for DOTween's Sequence: a timeline of tweens, intervals and callbacks that it drives
// itself (its children leave the standalone list).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps child tweens and callbacks as items sorted by start time, with a later insert at an
    /// equal time placed after earlier ones, and stretches the duration to cover each one. Step
    /// maps both ends of a move through Map (mirrored in backward Yoyo loops, then eased), walks
    /// the items between them, forward in order or backward latest first, calls the callbacks it
    /// passes, and moves children through ParentGoto. Render only shows a time: it rewinds started
    /// children that begin after it, latest first, then places each reached child without firing
    /// callbacks. At a new loop, Restart rewinds the started children, while Incremental shifts and
    /// silently resets every child tween.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        /// <summary>Items in order of start time, then of insertion.</summary>
        readonly List<Item> items = new List<Item>();
        float lastInsertTime;

        internal Sequence()
        {
        }

        internal override Ease DefaultEase
        {
            get { return Ease.Linear; }
        }

        internal void InsertTween(float at, Tween tween)
        {
            if (tween == null || tween == this)
            {
                return;
            }
            DOTween.Remove(tween);
            tween.parent = this;
            tween.autoKill = false;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            AddItem(new Item { at = at, tween = tween });
            duration = Math.Max(duration, at + tween.delay + tween.FullDuration);
            lastInsertTime = at;
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            AddItem(new Item { at = at, callback = callback });
            duration = Math.Max(duration, at);
            lastInsertTime = at;
        }

        internal void DoAppendInterval(float interval)
        {
            lastInsertTime = duration;
            duration += Math.Max(0f, interval);
        }

        internal float LastInsertTime
        {
            get { return lastInsertTime; }
        }

        void AddItem(Item item)
        {
            int index = items.Count;
            while (index > 0 && items[index - 1].at > item.at)
            {
                index--;
            }
            items.Insert(index, item);
        }

        /// <summary>Sequence time for a loop time: mirrored in backward Yoyo loops, then eased.</summary>
        float Map(float time)
        {
            float t = IsBackwardLoop ? duration - time : time;
            if (duration <= 0f)
            {
                return t;
            }
            Ease actual = ease == Ease.Unset ? DefaultEase : ease;
            if (actual == Ease.Linear && easeCurve == null)
            {
                return t;
            }
            return Math.Clamp(EaseValue(t / duration) * duration, 0f, duration);
        }

        internal override void Step(float from, float to, bool loopEnd)
        {
            float a = Map(from);
            float b = loopEnd ? (IsBackwardLoop ? 0f : duration) : Map(to);
            Item[] snapshot = items.ToArray();
            if (b >= a)
            {
                // Forward: items starting in [a, b), and at b itself when the loop ends there.
                foreach (Item item in snapshot)
                {
                    if (!active)
                    {
                        return;
                    }
                    bool reached = item.at < b || (loopEnd && item.at <= b);
                    if (!reached)
                    {
                        break;
                    }
                    if (item.callback != null)
                    {
                        if (item.at >= a)
                        {
                            item.callback();
                        }
                    }
                    else
                    {
                        item.tween.ParentGoto(b - item.at);
                    }
                }
            }
            else
            {
                // Backward (Yoyo): items starting in [b, a), latest first.
                for (int i = snapshot.Length - 1; i >= 0; i--)
                {
                    if (!active)
                    {
                        return;
                    }
                    Item item = snapshot[i];
                    if (item.at >= a)
                    {
                        continue;
                    }
                    if (item.callback != null)
                    {
                        if (item.at >= b)
                        {
                            item.callback();
                        }
                    }
                    else if (item.tween.started)
                    {
                        item.tween.ParentGoto(Math.Max(0f, b - item.at));
                    }
                }
            }
        }

        internal override void Render(float time)
        {
            float s = Map(time);
            Item[] snapshot = items.ToArray();
            for (int i = snapshot.Length - 1; i >= 0; i--)
            {
                Tween tween = snapshot[i].tween;
                if (tween != null && tween.active && tween.started && snapshot[i].at > s)
                {
                    tween.Place(0f);
                }
            }
            foreach (Item item in snapshot)
            {
                Tween tween = item.tween;
                if (tween == null || !tween.active || item.at > s)
                {
                    continue;
                }
                float t = s - item.at - tween.delay;
                if (t < 0f && !tween.started)
                {
                    continue;
                }
                tween.Place(Math.Clamp(t, 0f, tween.FullDuration));
            }
        }

        /// <summary>Restart loops rewind the children (latest first); Incremental loops move them on.</summary>
        internal override void OnNewLoop()
        {
            Item[] snapshot = items.ToArray();
            if (loopType == LoopType.Restart)
            {
                for (int i = snapshot.Length - 1; i >= 0; i--)
                {
                    Tween tween = snapshot[i].tween;
                    if (tween != null && tween.active && tween.started)
                    {
                        tween.Place(0f);
                    }
                }
            }
            else if (loopType == LoopType.Incremental)
            {
                foreach (Item item in snapshot)
                {
                    if (item.tween != null)
                    {
                        item.tween.ShiftIncrement();
                        item.tween.ResetSilently();
                    }
                }
            }
        }

        internal override void ShiftIncrement()
        {
            foreach (Item item in items)
            {
                item.tween?.ShiftIncrement();
            }
        }

        internal override void ResetIncrements()
        {
            foreach (Item item in items)
            {
                item.tween?.ResetIncrements();
            }
        }

        internal override void ResetSilently()
        {
            base.ResetSilently();
            foreach (Item item in items)
            {
                item.tween?.ResetSilently();
            }
        }

        internal override void KillChildren()
        {
            foreach (Item item in items.ToArray())
            {
                item.tween?.Deactivate();
            }
        }
    }
}
