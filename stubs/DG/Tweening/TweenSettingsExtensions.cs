// Stand-in for DOTween's TweenSettingsExtensions: the chained settings of a tween (ease, loops,
// id, delay, callbacks, ...) and the building of sequences.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>On a sequence the ease applies to its whole timeline.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
                t.easeCurve = null;
            }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null)
            {
                t.easeCurve = animCurve;
            }
            return t;
        }

        /// <summary>-1 loops forever (inside a sequence it counts as 1).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops < 0 && t.parent != null ? 1 : (loops == 0 ? 1 : loops);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                SetLoops(t, loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null)
            {
                t.id = id;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null)
            {
                t.target = target;
            }
            return t;
        }

        /// <summary>Waits this long before starting (inside a sequence, the wait is part of its place there).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                t.delay = delay > 0f ? delay : 0f;
            }
            return t;
        }

        /// <summary>True: the tween advances with unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion && t.parent == null;
            }
            return t;
        }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onKill = action;
            }
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStepComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence, which then drives it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null)
            {
                s.InsertTween(s.duration, t);
            }
            return s;
        }

        /// <summary>Adds the tween where the last tween, interval or callback was added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null)
            {
                s.InsertTween(s.LastInsertTime, t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null)
            {
                s.InsertTween(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null)
            {
                s.DoAppendInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && callback != null)
            {
                s.DoInsertCallback(s.duration, callback);
            }
            return s;
        }
    }
}
