// Stand-in for DOTween's static DOTween class: creates tweens and sequences, finds standalone
// tweens by target or id, and steps them once a frame through ManualUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Multiplies the time every tween advances by.</summary>
        public static float timeScale = 1f;

        /// <summary>Standalone tweens (not nested in a sequence) that are still alive.</summary>
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, 0f, endValue, duration, LerpFloat, AddFloat));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, default(Vector3), endValue, duration, LerpVector3, AddVector3));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, default(Color), endValue, duration, LerpColor, AddColor));
        }

        /// <summary>Tweens a value that lives only in the tween, from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(null, setter, startValue, endValue, duration, LerpFloat, AddFloat));
        }

        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return Add(new ShakeTweener(getter, setter, duration, strength, vibrato, randomness, fadeOut));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Advances every active, playing standalone tween; called by the frame loop once a frame.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // Unlike DOTween, whose ManualUpdate advances only tweens set to UpdateType.Manual,
            // this stub advances every tween it holds here, so no tween moves unless this is
            // called.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.parent != null)
                {
                    continue;
                }
                float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * timeScale * t.timeScale;
                t.Update(dt);
                if (t.active && t.isComplete && t.autoKill)
                {
                    t.DoKill(false);
                }
            }
        }

        /// <summary>Kills the tweens whose target or id is targetOrId; complete jumps them to their end first.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.active)
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        public static int Pause(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.active && t.isPlaying)
                {
                    t.isPlaying = false;
                    count++;
                }
            }
            return count;
        }

        public static int Play(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.active && !t.isPlaying && !t.isComplete)
                {
                    t.isPlaying = true;
                    count++;
                }
            }
            return count;
        }

        public static int Complete(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.active && !t.isComplete)
                {
                    TweenExtensions.Complete(t);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Drops every tween without calling anything, and puts timeScale back to 1.</summary>
        public static void Clear()
        {
            Tween[] all = tweens.ToArray();
            tweens.Clear();
            foreach (Tween t in all)
            {
                t.Deactivate();
            }
            timeScale = 1f;
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        static List<Tween> Matching(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            if (targetOrId == null)
            {
                return found;
            }
            foreach (Tween t in tweens)
            {
                if (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static float AddFloat(float a, float b)
        {
            return a + b;
        }

        static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        static Vector3 AddVector3(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        static Color AddColor(Color a, Color b)
        {
            return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        }
    }
}
