// Stand-in for UnityEngine's Rect, Bounds, Ray, LayerMask and the small enums KeyCode,
// QueryTriggerInteraction and LineAlignment: plain values with the maths the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>An axis-aligned box given by its centre and size.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        /// <summary>Half the size.</summary>
        public Vector3 extents
        {
            get { return size * 0.5f; }
        }

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }

        /// <summary>True when the point is inside the box or on its faces.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>True when the two boxes overlap or touch.</summary>
        public bool Intersects(Bounds bounds)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            Vector3 otherLo = bounds.min;
            Vector3 otherHi = bounds.max;
            return lo.x <= otherHi.x && hi.x >= otherLo.x
                && lo.y <= otherHi.y && hi.y >= otherLo.y
                && lo.z <= otherHi.z && hi.z >= otherLo.z;
        }

        /// <summary>Grows the box so that it holds the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            SetMinMax(
                new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
                new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
        }

        /// <summary>Grows the box so that it holds the other box.</summary>
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        private void SetMinMax(Vector3 lo, Vector3 hi)
        {
            size = hi - lo;
            center = lo + size * 0.5f;
        }
    }

    public struct Ray
    {
        private readonly Vector3 rayOrigin;
        private readonly Vector3 rayDirection;

        /// <summary>The direction is stored normalized.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin
        {
            get { return rayOrigin; }
        }

        public Vector3 direction
        {
            get { return rayDirection; }
        }

        public Vector3 GetPoint(float distance)
        {
            return rayOrigin + rayDirection * distance;
        }
    }

    /// <summary>
    /// A set of layers as a bit mask. The layer names are a fixed table: Unity's built-in layers,
    /// then the project's own from 8 up.
    /// </summary>
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Marker", 8 },
            { "Bot", 9 },
            { "Coin", 10 },
            { "Boost", 11 },
            { "EraseBlock", 12 },
            { "Ground", 13 },
            { "Obstacle", 14 },
        };

        private int mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result;
            result.mask = intVal;
            return result;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        /// <summary>The mask with a bit for each named layer; unknown names are skipped.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            if (layerNames == null)
            {
                return result;
            }
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }

        /// <summary>The layer's number, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public enum KeyCode
    {
        None = 0,
        T = 116,
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }

    public enum LineAlignment
    {
        View = 0,
        TransformZ = 1,
    }
}
