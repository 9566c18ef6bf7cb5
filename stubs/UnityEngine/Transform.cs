// Stand-in for UnityEngine's Transform and RectTransform: position, rotation and scale relative to
// the parent, with the world values worked out through the parent chain, and the ordered children.
// RectTransform keeps anchoredPosition (the local x and y) and sizeDelta; there is no layout.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        /// <summary>Goes up at every change of any transform's values or parent (see Collider.bounds).</summary>
        internal static int changes;

        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        /// <summary>
        /// The Euler angles last set through localEulerAngles, read back (each in 0..360) while the
        /// rotation has not changed otherwise, so that tweened angles do not jump between equivalent
        /// Euler triples.
        /// </summary>
        private Vector3 m_EulerHint;
        private bool hasEulerHint;

        private Transform m_Parent;
        private readonly List<Transform> children = new List<Transform>();

        internal List<Transform> ChildList()
        {
            return children;
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// worldPositionStays keeps the world position, rotation and scale; otherwise the local
        /// values are kept. The active state of the moved objects follows their new parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            if (parent != null && parent.IsUnder(this))
            {
                Console.Error.WriteLine("SetParent: " + name + " can not become a child of its own child " + parent.name + ".");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            DetachQuietly();
            if (parent != null)
            {
                AttachQuietly(parent);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            gameObject.RefreshActiveState();
        }

        /// <summary>Makes this the last child of parent, without messages or value changes.</summary>
        internal void AttachQuietly(Transform parent)
        {
            m_Parent = parent;
            changes++;
            parent.children.Add(this);
        }

        /// <summary>Takes this out of its parent's children, without messages or value changes.</summary>
        internal void DetachQuietly()
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            m_Parent = null;
            changes++;
        }

        /// <summary>True when this is other or one of its descendants.</summary>
        internal bool IsUnder(Transform other)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, other))
                {
                    return true;
                }
            }
            return false;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>The child of that name, or a descendant by a path such as "a/b"; null if none.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>Enumerates the children as they are when the enumeration starts.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        #endregion

        #region Local values

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; changes++; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                hasEulerHint = false;
                changes++;
            }
        }

        public Vector3 localEulerAngles
        {
            get { return hasEulerHint ? Repeat360(m_EulerHint) : m_LocalRotation.eulerAngles; }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                m_EulerHint = value;
                hasEulerHint = true;
                changes++;
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; changes++; }
        }

        #endregion

        #region World values

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); changes++; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? localEulerAngles : rotation.eulerAngles; }
            set
            {
                if (m_Parent == null)
                {
                    localEulerAngles = value;
                }
                else
                {
                    rotation = Quaternion.Euler(value);
                }
            }
        }

        /// <summary>The world scale, as the product of the local scales (rotation skew ignored).</summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>A point of this transform's space in world space.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        /// <summary>A world point in this transform's space.</summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Divide(q.x, m_LocalScale.x), Divide(q.y, m_LocalScale.y), Divide(q.z, m_LocalScale.z));
        }

        /// <summary>Turns the forward axis towards worldPosition, keeping up towards world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction == Vector3.zero)
            {
                return;
            }
            rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        /// <summary>Turns by the Euler angles, in local space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        #endregion

        #region Engine

        /// <summary>Copies position, rotation and scale (Instantiate).</summary>
        internal virtual void CopyLocalValues(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
            m_EulerHint = other.m_EulerHint;
            hasEulerHint = other.hasEulerHint;
            changes++;
        }

        /// <summary>Takes the place of old in the hierarchy, with its values and children.</summary>
        internal void TakeOver(Transform old)
        {
            CopyLocalValues(old);
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.children;
                siblings[siblings.IndexOf(old)] = this;
                m_Parent = old.m_Parent;
                old.m_Parent = null;
            }
            foreach (Transform child in old.children)
            {
                child.m_Parent = this;
                children.Add(child);
            }
            old.children.Clear();
            changes++;
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static Vector3 Repeat360(Vector3 v)
        {
            return new Vector3(Repeat360(v.x), Repeat360(v.y), Repeat360(v.z));
        }

        private static float Repeat360(float angle)
        {
            float r = angle % 360f;
            if (r < 0f)
            {
                r += 360f;
            }
            return r >= 360f ? 0f : r;
        }

        #endregion
    }

    public class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        /// <summary>The local x and y (anchors are not modelled).</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        internal override void CopyLocalValues(Transform other)
        {
            base.CopyLocalValues(other);
            if (other is RectTransform)
            {
                m_SizeDelta = ((RectTransform)other).m_SizeDelta;
            }
        }
    }
}
