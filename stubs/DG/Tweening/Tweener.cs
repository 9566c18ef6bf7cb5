// Stand-in for DOTween's Tweener: a tween that moves one value (float, Vector3, Color) from its
// start to its end through a setter, plus the shake tween DOTween.Shake builds.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        /// <summary>Full plays an Incremental parent has already added.</summary>
        internal int incrementBase;

        internal Tweener()
        {
        }

        internal override Ease DefaultEase
        {
            get { return Ease.OutQuad; }
        }

        internal override void Step(float from, float to, bool loopEnd)
        {
            Render(to);
        }

        internal override void Render(float time)
        {
            float t = IsBackwardLoop ? duration - time : time;
            float eased = duration > 0f ? EaseValue(t / duration) : 1f;
            int increments = incrementBase + (loopType == LoopType.Incremental ? completedLoops : 0);
            Apply(eased + increments);
        }

        /// <summary>Sets the value at a fraction of the change (1 = end, 2 = end plus the change again).</summary>
        internal abstract void Apply(float fraction);

        internal override void ShiftIncrement()
        {
            incrementBase += loopType == LoopType.Incremental ? Math.Max(1, loops) : 1;
        }

        internal override void ResetIncrements()
        {
            incrementBase = 0;
        }
    }

    /// <summary>Tweens a value of type T, reading its start through the getter when it starts.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T start;
        T end;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T startValue, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
            this.add = add;
            start = startValue;
        }

        internal override void Startup()
        {
            if (getter != null)
            {
                start = getter();
            }
            end = isRelative ? add(start, endValue) : endValue;
        }

        internal override void Apply(float fraction)
        {
            setter(lerp(start, end, fraction));
        }
    }

    /// <summary>
    /// Shakes a Vector3 around its start value: vibrato points a second, each pointing roughly away from
    /// the last (randomness in degrees), shrinking towards the end if fadeOut; it ends on the start value.
    /// </summary>
    internal sealed class ShakeTweener : Tweener
    {
        /// <summary>
        /// The shake draws its offsets from this private System.Random, so
        /// UnityEngine.Random.InitState does not make them repeat in this stub, unlike DOTween,
        /// whose shake draws from UnityEngine.Random.
        /// </summary>
        static readonly System.Random random = new System.Random();

        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly float strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        Vector3 start;
        Vector3[] offsets;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = Math.Max(0f, duration);
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            ease = Ease.Linear;
        }

        internal override void Startup()
        {
            start = getter();
            int count = Math.Max(2, (int)MathF.Round(vibrato * duration));
            offsets = new Vector3[count];
            float mix = Math.Clamp(randomness / 180f, 0f, 1f);
            Vector3 direction = RandomDirection();
            for (int i = 0; i < count - 1; i++)
            {
                if (i > 0)
                {
                    Vector3 r = RandomDirection();
                    direction = Normalized(new Vector3(
                        -direction.x * (1f - mix) + r.x * mix,
                        -direction.y * (1f - mix) + r.y * mix,
                        -direction.z * (1f - mix) + r.z * mix), r);
                }
                float size = strength * (fadeOut ? (float)(count - 1 - i) / (count - 1) : 1f);
                offsets[i] = new Vector3(direction.x * size, direction.y * size, direction.z * size);
            }
            offsets[count - 1] = new Vector3(0f, 0f, 0f);
        }

        internal override void Apply(float fraction)
        {
            fraction = Math.Clamp(fraction, 0f, 1f);
            if (fraction >= 1f)
            {
                setter(start);
                return;
            }
            float point = fraction * offsets.Length;
            int index = (int)point;
            float f = point - index;
            Vector3 a = index == 0 ? new Vector3(0f, 0f, 0f) : offsets[index - 1];
            Vector3 b = offsets[index];
            setter(new Vector3(
                start.x + a.x + (b.x - a.x) * f,
                start.y + a.y + (b.y - a.y) * f,
                start.z + a.z + (b.z - a.z) * f));
        }

        static Vector3 RandomDirection()
        {
            while (true)
            {
                Vector3 v = new Vector3(
                    (float)(random.NextDouble() * 2.0 - 1.0),
                    (float)(random.NextDouble() * 2.0 - 1.0),
                    (float)(random.NextDouble() * 2.0 - 1.0));
                float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
                if (length > 0.01f && length <= 1f)
                {
                    return new Vector3(v.x / length, v.y / length, v.z / length);
                }
            }
        }

        static Vector3 Normalized(Vector3 v, Vector3 fallback)
        {
            float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            if (length < 0.0001f)
            {
                return fallback;
            }
            return new Vector3(v.x / length, v.y / length, v.z / length);
        }
    }
}
