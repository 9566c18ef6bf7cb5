// Stand-in for UnityEngine's Mathf: float maths in single precision, with Unity's conventions
// (Lerp clamps t, Sign(0) is 1, Round rounds halves to even).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        /// <summary>The least of the values, or 0 when there are none.</summary>
        public static float Min(params float[] values)
        {
            if (values == null || values.Length == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = Min(result, values[i]);
            }
            return result;
        }

        /// <summary>The least of the values, or 0 when there are none.</summary>
        public static int Min(params int[] values)
        {
            if (values == null || values.Length == 0)
            {
                return 0;
            }
            int result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = Min(result, values[i]);
            }
            return result;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        /// <summary>The greatest of the values, or 0 when there are none.</summary>
        public static float Max(params float[] values)
        {
            if (values == null || values.Length == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = Max(result, values[i]);
            }
            return result;
        }

        /// <summary>The greatest of the values, or 0 when there are none.</summary>
        public static int Max(params int[] values)
        {
            if (values == null || values.Length == 0)
            {
                return 0;
            }
            int result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = Max(result, values[i]);
            }
            return result;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        /// <summary>From a to b by t, with t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>Where value lies between a and b, clamped to 0..1; 0 when a equals b.</summary>
        public static float InverseLerp(float a, float b, float value)
        {
            return a != b ? Clamp01((value - a) / (b - a)) : 0f;
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        /// <summary>1 for zero and above, -1 below zero.</summary>
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        /// <summary>True when a and b differ by less than a millionth of the larger, or by a few Epsilons.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }

        /// <summary>current moved toward target by at most maxDelta, without passing it.</summary>
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Sign(target - current) * maxDelta;
        }

        /// <summary>t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }
    }
}
