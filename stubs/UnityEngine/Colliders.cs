// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider,
// Collision and RaycastHit. A collider is treated as its axis-aligned world bounds: its shape,
// scaled by the transform's lossyScale and placed at transform.TransformPoint(center); rotation
// does not turn the box. Physics.cs answers the queries and runs the steps over these bounds.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private bool m_IsTrigger;

        /// <summary>Set once the physics has looked at this collider live (see FitToMeshOnce).</summary>
        private bool fitChecked;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The world axis-aligned box of the collider.</summary>
        /// <summary>The bounds last worked out, kept while no transform or collider shape changes.</summary>
        private Bounds placedBounds;

        private int placedAt = -1;

        private Transform placedBy;

        public Bounds bounds
        {
            get
            {
                FitToMeshOnce();
                if (placedAt != Transform.changes || placedBy != transform)
                {
                    placedBounds = WorldBounds();
                    placedAt = Transform.changes;
                    placedBy = transform;
                }
                return placedBounds;
            }
        }

        /// <summary>Counts for the physics: live, enabled, on a live object active in the hierarchy.</summary>
        internal bool Counts()
        {
            return IsAlive(this) && m_Enabled && IsAlive(m_GameObject) && !m_GameObject.isAsset && m_GameObject.activeInHierarchy;
        }

        /// <summary>The Rigidbody on this object or the nearest parent that has one (null if none).</summary>
        internal Rigidbody AttachedBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                if (IsAlive(body))
                {
                    return body;
                }
            }
            return null;
        }

        /// <summary>The shape's box in the object's own space (before scale and position); scale is the lossyScale.</summary>
        internal virtual Bounds LocalShape(Vector3 scale)
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        /// <summary>True while the shape still has the values a new collider starts with.</summary>
        internal virtual bool HasDefaultShape()
        {
            return false;
        }

        /// <summary>Takes the size of the mesh's bounds.</summary>
        internal virtual void FitTo(Mesh mesh)
        {
        }

        private Bounds WorldBounds()
        {
            Vector3 scale = transform.lossyScale;
            Bounds local = LocalShape(scale);
            Vector3 size = Vector3.Scale(local.size, scale);
            size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
            Vector3 center = local.center == Vector3.zero ? transform.position : transform.TransformPoint(local.center);
            return new Bounds(center, size);
        }

        /// <summary>
        /// Unity sizes a collider added at run time to the object's mesh. Here, the first time the
        /// bounds of a live collider are read, a collider still at its default shape takes the
        /// bounds of its MeshFilter's mesh, if that mesh has any.
        /// </summary>
        private void FitToMeshOnce()
        {
            if (fitChecked || m_GameObject == null || m_GameObject.isAsset)
            {
                return;
            }
            fitChecked = true;
            if (!HasDefaultShape())
            {
                return;
            }
            MeshFilter filter = m_GameObject.GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            if (mesh != null && mesh.bounds.size != Vector3.zero)
            {
                FitTo(mesh);
                Transform.changes++;
            }
        }

        internal static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; Transform.changes++; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; Transform.changes++; }
        }

        internal override Bounds LocalShape(Vector3 scale)
        {
            return new Bounds(m_Center, m_Size);
        }

        internal override bool HasDefaultShape()
        {
            return m_Center == Vector3.zero && m_Size == Vector3.one;
        }

        internal override void FitTo(Mesh mesh)
        {
            m_Center = mesh.bounds.center;
            m_Size = mesh.bounds.size;
        }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        [SerializeField]
        private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; Transform.changes++; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; Transform.changes++; }
        }

        /// <summary>The sphere's box; a non-uniform scale takes its largest axis, as in Unity.</summary>
        internal override Bounds LocalShape(Vector3 scale)
        {
            float largest = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            float d = 2f * Math.Abs(m_Radius) * largest;
            return new Bounds(m_Center, new Vector3(Over(d, scale.x), Over(d, scale.y), Over(d, scale.z)));
        }

        internal override bool HasDefaultShape()
        {
            return m_Center == Vector3.zero && m_Radius == 0.5f;
        }

        internal override void FitTo(Mesh mesh)
        {
            Vector3 e = mesh.bounds.extents;
            m_Center = mesh.bounds.center;
            m_Radius = Math.Max(e.x, Math.Max(e.y, e.z));
        }

        private static float Over(float a, float b)
        {
            return b == 0f ? 0f : a / Math.Abs(b);
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        [SerializeField]
        private float m_Radius = 0.5f;

        [SerializeField]
        private float m_Height = 2f;

        /// <summary>The axis of the height: 0 = X, 1 = Y, 2 = Z.</summary>
        [SerializeField]
        private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; Transform.changes++; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; Transform.changes++; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; Transform.changes++; }
        }

        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; Transform.changes++; }
        }

        /// <summary>
        /// The capsule's box: the radius is scaled by the larger of the two other axes' scales, the
        /// height by its own axis' scale, and the length is never less than the diameter.
        /// </summary>
        internal override Bounds LocalShape(Vector3 scale)
        {
            int axis = Math.Max(0, Math.Min(2, m_Direction));
            float sx = Math.Abs(scale.x);
            float sy = Math.Abs(scale.y);
            float sz = Math.Abs(scale.z);
            float across = axis == 0 ? Math.Max(sy, sz) : axis == 1 ? Math.Max(sx, sz) : Math.Max(sx, sy);
            float along = axis == 0 ? sx : axis == 1 ? sy : sz;
            float diameter = 2f * Math.Abs(m_Radius) * across;
            float length = Math.Max(Math.Abs(m_Height) * along, diameter);
            Vector3 world = new Vector3(axis == 0 ? length : diameter, axis == 1 ? length : diameter, axis == 2 ? length : diameter);
            return new Bounds(m_Center, new Vector3(Over(world.x, sx), Over(world.y, sy), Over(world.z, sz)));
        }

        internal override bool HasDefaultShape()
        {
            return m_Center == Vector3.zero && m_Radius == 0.5f && m_Height == 2f && m_Direction == 1;
        }

        /// <summary>The height runs along the mesh's longest axis.</summary>
        internal override void FitTo(Mesh mesh)
        {
            Vector3 size = mesh.bounds.size;
            int axis = size.x >= size.y && size.x >= size.z ? 0 : size.y >= size.z ? 1 : 2;
            float a = axis == 0 ? size.y : size.x;
            float b = axis == 2 ? size.y : size.z;
            m_Center = mesh.bounds.center;
            m_Direction = axis;
            m_Height = Axis(size, axis);
            m_Radius = Math.Max(a, b) * 0.5f;
        }

        private static float Over(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public sealed class MeshCollider : Collider
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; Transform.changes++; }
        }

        /// <summary>The mesh's bounds, or a unit box when there is no mesh or its bounds are empty.</summary>
        internal override Bounds LocalShape(Vector3 scale)
        {
            if (m_Mesh != null && m_Mesh.bounds.size != Vector3.zero)
            {
                return m_Mesh.bounds;
            }
            return base.LocalShape(scale);
        }

        internal override bool HasDefaultShape()
        {
            return m_Mesh == null;
        }

        internal override void FitTo(Mesh mesh)
        {
            m_Mesh = mesh;
        }
    }

    /// <summary>What OnCollisionEnter receives: the other collider of the contact.</summary>
    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider collider)
        {
            m_Collider = collider;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    /// <summary>What a cast found: the collider, how far along the ray, where, and the face's normal.</summary>
    public struct RaycastHit
    {
        private Collider m_Collider;
        private float m_Distance;
        private Vector3 m_Point;
        private Vector3 m_Normal;

        internal RaycastHit(Collider collider, float distance, Vector3 point, Vector3 normal)
        {
            m_Collider = collider;
            m_Distance = distance;
            m_Point = point;
            m_Normal = normal;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public float distance
        {
            get { return m_Distance; }
        }

        public Vector3 point
        {
            get { return m_Point; }
        }

        public Vector3 normal
        {
            get { return m_Normal; }
        }
    }
}
