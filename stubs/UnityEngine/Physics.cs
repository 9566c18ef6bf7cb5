// Stand-in for UnityEngine's Physics: queries and the fixed step over the colliders of the live,
// active objects, each taken as its axis-aligned world bounds (see Colliders.cs); orientations are
// ignored. A collider's layer is its GameObject's layer. QueryTriggerInteraction.UseGlobal hits
// triggers, as Unity's default queriesHitTriggers does.
//
// Simulate(step), called by the frame loop after each FixedUpdate:
//   1. every non-kinematic Rigidbody gets gravity, forces and drag and moves by its velocity;
//   2. its joints hold it (Rigidbody.cs);
//   3. it is pushed out of the solid colliders it sank into (along the axis of least
//      penetration, stopping its velocity that way; landing on something stops its turning and
//      brakes its sliding);
//   4. every pair of colliders that starts to touch, one of them on a Rigidbody, gets
//      OnTriggerEnter(Collider) (if either is a trigger) or OnCollisionEnter(Collision) (if one
//      body is not kinematic), once per contact start. The message goes to each collider's
//      GameObject and to its Rigidbody's GameObject where that is another one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        /// <summary>Every layer but "Ignore Raycast" (Unity's Physics.DefaultRaycastLayers).</summary>
        private const int DefaultRaycastLayers = ~(1 << 2);

        private const int AllLayers = ~0;

        /// <summary>Colliders this close count as touching (Unity's default contact offset).</summary>
        private const float ContactOffset = 0.01f;

        /// <summary>Penetrations smaller than this are left alone.</summary>
        private const float Slop = 1e-4f;

        /// <summary>Friction of a body resting on something (Unity's default material: 0.6).</summary>
        private const float Friction = 0.6f;

        /// <summary>The pairs in contact after the last step (instance ids, lower first).</summary>
        private static HashSet<long> contacts = new HashSet<long>();

        private static Vector3 m_Gravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity
        {
            get { return m_Gravity; }
            set { m_Gravity = value; }
        }

        #region Queries

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, false);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, false);
        }

        /// <summary>
        /// Sweeps the box from center along direction: the nearest collider the box touches on the
        /// way, at distance 0 for one it touches at the start.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation = default(Quaternion), float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(center, Abs(halfExtents), direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, true);
        }

        /// <summary>True when any collider touches the box.</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layermask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = new Bounds(center, Abs(halfExtents) * 2f);
            foreach (Collider collider in Colliders())
            {
                if (Matches(collider, layermask, queryTriggerInteraction) && Overlap(box, collider.bounds, 0f))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Every collider that touches the box.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = new Bounds(center, Abs(halfExtents) * 2f);
            var found = new List<Collider>();
            foreach (Collider collider in Colliders())
            {
                if (Matches(collider, layerMask, queryTriggerInteraction) && Overlap(box, collider.bounds, 0f))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The nearest collider met by a box of halfExtents (zero for a ray) moving from origin
        /// along direction up to maxDistance. A ray does not hit a collider it starts inside.
        /// </summary>
        private static bool Cast(Vector3 origin, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query, bool sweep)
        {
            hitInfo = new RaycastHit();
            if (direction == Vector3.zero || float.IsNaN(maxDistance) || maxDistance < 0f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            // The box the whole cast stays in, for a cheap first test (none for an endless cast).
            bool limited = !float.IsInfinity(maxDistance);
            Vector3 end = limited ? origin + dir * maxDistance : origin;
            Vector3 reachLo = new Vector3(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y), Math.Min(origin.z, end.z));
            Vector3 reachHi = new Vector3(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y), Math.Max(origin.z, end.z));
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider collider in Colliders())
            {
                if (!Matches(collider, layerMask, query))
                {
                    continue;
                }
                Bounds b = collider.bounds;
                Vector3 lo = b.min - halfExtents;
                Vector3 hi = b.max + halfExtents;
                if (limited && (lo.x > reachHi.x || hi.x < reachLo.x || lo.y > reachHi.y || hi.y < reachLo.y || lo.z > reachHi.z || hi.z < reachLo.z))
                {
                    continue;
                }
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                int axis = -1;
                if (!Slab(origin.x, dir.x, lo.x, hi.x, 0, ref enter, ref exit, ref axis)
                    || !Slab(origin.y, dir.y, lo.y, hi.y, 1, ref enter, ref exit, ref axis)
                    || !Slab(origin.z, dir.z, lo.z, hi.z, 2, ref enter, ref exit, ref axis))
                {
                    continue;
                }
                if (enter < 0f)
                {
                    if (!sweep)
                    {
                        continue;
                    }
                    enter = 0f;
                    axis = -1;
                }
                if (enter > maxDistance || enter >= best)
                {
                    continue;
                }
                best = enter;
                found = true;
                Vector3 normal = axis < 0 ? -dir : AxisVector(axis, -Math.Sign(Collider.Axis(dir, axis)));
                Vector3 point = sweep ? ClosestPoint(b, origin + dir * enter) : origin + dir * enter;
                hitInfo = new RaycastHit(collider, enter, point, normal);
            }
            return found;
        }

        /// <summary>
        /// One axis of the slab test of the line o + d * t against [min, max]: narrows the
        /// interval [enter, exit] of t inside the box (axis: the face it enters by); false once
        /// the line misses, or the box is behind it.
        /// </summary>
        private static bool Slab(float o, float d, float min, float max, int i, ref float enter, ref float exit, ref int axis)
        {
            if (d == 0f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            if (t1 > t2)
            {
                float swap = t1;
                t1 = t2;
                t2 = swap;
            }
            if (t1 > enter)
            {
                enter = t1;
                axis = i;
            }
            if (t2 < exit)
            {
                exit = t2;
            }
            return enter <= exit && exit >= 0f;
        }

        #endregion

        #region Step

        /// <summary>A collider during one step: its body (or null), whether it is a trigger, and its box, kept up to date.</summary>
        private sealed class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public bool trigger;
            public Vector3 lo;
            public Vector3 hi;

            public Shape(Collider collider)
            {
                this.collider = collider;
                body = collider.AttachedBody();
                trigger = collider.isTrigger;
                Refresh();
            }

            public void Refresh()
            {
                Bounds b = collider.bounds;
                lo = b.min;
                hi = b.max;
            }

            /// <summary>True when the boxes overlap or are less than margin apart on every axis.</summary>
            public bool Touches(Shape other, float margin)
            {
                return lo.x <= other.hi.x + margin && hi.x >= other.lo.x - margin
                    && lo.y <= other.hi.y + margin && hi.y >= other.lo.y - margin
                    && lo.z <= other.hi.z + margin && hi.z >= other.lo.z - margin;
            }
        }

        internal static void Simulate(float step)
        {
            var bodies = new List<Rigidbody>();
            foreach (GameObject go in PlayerLoop.LiveObjects().ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && body.Counts())
                {
                    bodies.Add(body);
                }
            }
            if (bodies.Count == 0)
            {
                contacts.Clear();
                return;
            }
            foreach (Rigidbody body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.Integrate(step);
                }
            }
            foreach (Rigidbody body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.ApplyJoints(step);
                }
            }

            var shapes = new List<Shape>();
            var owned = new Dictionary<Rigidbody, List<Shape>>(ReferenceEqualityComparer.Instance);
            foreach (Rigidbody body in bodies)
            {
                owned[body] = new List<Shape>();
            }
            foreach (Collider collider in Colliders())
            {
                Shape shape = new Shape(collider);
                shapes.Add(shape);
                List<Shape> list;
                if (shape.body != null && owned.TryGetValue(shape.body, out list))
                {
                    list.Add(shape);
                }
            }

            foreach (Rigidbody body in bodies)
            {
                if (!body.isKinematic)
                {
                    Resolve(body, owned[body], shapes, step);
                }
            }
            UpdateContacts(bodies, owned, shapes);
        }

        /// <summary>
        /// Pushes body out of the solid colliders (not its own) that its solid colliders sank into,
        /// along the axis of least penetration, and stops its velocity into them. Landing on
        /// something stops its turning, and its sideways speed loses friction (0.6 g).
        /// </summary>
        private static void Resolve(Rigidbody body, List<Shape> own, List<Shape> shapes, float step)
        {
            for (int pass = 0; pass < 3; pass++)
            {
                bool moved = false;
                foreach (Shape mine in own)
                {
                    if (mine.trigger)
                    {
                        continue;
                    }
                    foreach (Shape other in shapes)
                    {
                        if (other.trigger || ReferenceEquals(other.body, body) || !mine.Touches(other, -Slop)
                            || (!ReferenceEquals(other.body, null) && Rigidbody.Joined(body, other.body)))
                        {
                            continue;
                        }
                        int axis = -1;
                        float depth = float.PositiveInfinity;
                        for (int i = 0; i < 3; i++)
                        {
                            float overlap = Math.Min(Collider.Axis(mine.hi, i), Collider.Axis(other.hi, i)) - Math.Max(Collider.Axis(mine.lo, i), Collider.Axis(other.lo, i));
                            if (overlap < depth)
                            {
                                depth = overlap;
                                axis = i;
                            }
                        }
                        if (depth <= Slop)
                        {
                            continue;
                        }
                        int sign = Collider.Axis(mine.lo + mine.hi, axis) < Collider.Axis(other.lo + other.hi, axis) ? -1 : 1;
                        body.transform.position += AxisVector(axis, sign * depth);
                        foreach (Shape shape in own)
                        {
                            shape.Refresh();
                        }
                        Vector3 v = body.velocity;
                        if (Collider.Axis(v, axis) * sign < 0f)
                        {
                            v = new Vector3(axis == 0 ? 0f : v.x, axis == 1 ? 0f : v.y, axis == 2 ? 0f : v.z);
                        }
                        if (axis == 1 && sign > 0)
                        {
                            Vector3 slide = new Vector3(v.x, 0f, v.z);
                            float speed = slide.magnitude;
                            float slowed = Math.Max(0f, speed - Friction * Math.Abs(gravity.y) * step);
                            v = speed > 0f ? new Vector3(v.x * slowed / speed, v.y, v.z * slowed / speed) : v;
                            body.angularVelocity = Vector3.zero;
                        }
                        body.velocity = v;
                        moved = true;
                    }
                }
                if (!moved)
                {
                    return;
                }
            }
        }

        private struct Contact
        {
            public Shape a;
            public Shape b;
            public bool trigger;
        }

        /// <summary>Finds the pairs in contact now and sends the messages for those that were not before.</summary>
        private static void UpdateContacts(List<Rigidbody> bodies, Dictionary<Rigidbody, List<Shape>> owned, List<Shape> shapes)
        {
            var now = new HashSet<long>();
            var started = new List<Contact>();
            foreach (Rigidbody body in bodies)
            {
                foreach (Shape own in owned[body])
                {
                    foreach (Shape other in shapes)
                    {
                        if (ReferenceEquals(other.body, body) || !own.Touches(other, ContactOffset)
                            || (!ReferenceEquals(other.body, null) && Rigidbody.Joined(body, other.body)))
                        {
                            continue;
                        }
                        bool trigger = own.trigger || other.trigger;
                        if (!trigger && body.isKinematic && (ReferenceEquals(other.body, null) || other.body.isKinematic))
                        {
                            continue;
                        }
                        long key = Key(own.collider, other.collider);
                        if (now.Add(key) && !contacts.Contains(key))
                        {
                            started.Add(new Contact { a = own, b = other, trigger = trigger });
                        }
                    }
                }
            }
            contacts = now;

            foreach (Contact contact in started)
            {
                if (contact.trigger)
                {
                    Send(contact.a, "OnTriggerEnter", contact.b.collider);
                    Send(contact.b, "OnTriggerEnter", contact.a.collider);
                }
                else
                {
                    Send(contact.a, "OnCollisionEnter", new Collision(contact.b.collider));
                    Send(contact.b, "OnCollisionEnter", new Collision(contact.a.collider));
                }
            }
        }

        /// <summary>Sends to the collider's GameObject and to its Rigidbody's GameObject if that is another one.</summary>
        private static void Send(Shape shape, string message, object arg)
        {
            GameObject go = shape.collider.gameObject;
            Rigidbody body = shape.body;
            PlayerLoop.SendMessageToObject(go, message, arg);
            if (body != null && Object.IsAlive(body) && !ReferenceEquals(body.gameObject, go))
            {
                PlayerLoop.SendMessageToObject(body.gameObject, message, arg);
            }
        }

        private static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            if (x > y)
            {
                int swap = x;
                x = y;
                y = swap;
            }
            return ((long)x << 32) | (uint)y;
        }

        #endregion

        #region Helpers

        /// <summary>The colliders that count (enabled, on live objects active in the hierarchy).</summary>
        /// <summary>The colliders of the live objects, kept until an object or component comes or goes.</summary>
        private static List<Collider> liveColliders = new List<Collider>();

        private static int liveCollidersVersion = -1;

        private static List<Collider> Colliders()
        {
            if (liveCollidersVersion != PlayerLoop.structureVersion)
            {
                liveCollidersVersion = PlayerLoop.structureVersion;
                liveColliders.Clear();
                foreach (GameObject go in PlayerLoop.LiveObjects())
                {
                    foreach (Component component in go.ComponentList())
                    {
                        if (component is Collider && !go.isAsset)
                        {
                            liveColliders.Add((Collider)component);
                        }
                    }
                }
            }
            var result = new List<Collider>();
            foreach (Collider collider in liveColliders)
            {
                if (collider.Counts())
                {
                    result.Add(collider);
                }
            }
            return result;
        }

        private static bool Matches(Collider collider, int layerMask, QueryTriggerInteraction query)
        {
            if (collider.isTrigger && query == QueryTriggerInteraction.Ignore)
            {
                return false;
            }
            int layer = collider.gameObject.layer;
            return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
        }

        /// <summary>True when the boxes overlap or are less than margin apart on every axis.</summary>
        private static bool Overlap(Bounds a, Bounds b, float margin)
        {
            Vector3 aLo = a.min;
            Vector3 aHi = a.max;
            Vector3 bLo = b.min;
            Vector3 bHi = b.max;
            return aLo.x <= bHi.x + margin && aHi.x >= bLo.x - margin
                && aLo.y <= bHi.y + margin && aHi.y >= bLo.y - margin
                && aLo.z <= bHi.z + margin && aHi.z >= bLo.z - margin;
        }

        private static Vector3 ClosestPoint(Bounds box, Vector3 point)
        {
            Vector3 lo = box.min;
            Vector3 hi = box.max;
            return new Vector3(
                Math.Max(lo.x, Math.Min(point.x, hi.x)),
                Math.Max(lo.y, Math.Min(point.y, hi.y)),
                Math.Max(lo.z, Math.Min(point.z, hi.z)));
        }

        private static Vector3 AxisVector(int axis, float length)
        {
            return new Vector3(axis == 0 ? length : 0f, axis == 1 ? length : 0f, axis == 2 ? length : 0f);
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }

        #endregion
    }
}
