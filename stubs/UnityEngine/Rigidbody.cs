// Stand-in for UnityEngine's Rigidbody and its joints (Joint, ConfigurableJoint, SpringJoint).
// Not a rigid-body solver: Physics.Simulate moves each non-kinematic body by its velocity (with
// gravity, forces and drag), turns it by its angular velocity, then lets its joints hold it:
// a ConfigurableJoint puts the body at its anchor on the connected body, a SpringJoint pulls it
// there with its spring and damper. The anchors are world offsets here: the body is held at
// connectedBody.position + connectedAnchor - anchor. A joint holds only while its connected body
// is live and active.
using System;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        [SerializeField]
        private float m_Mass = 1f;

        [SerializeField]
        private float m_Drag;

        [SerializeField]
        private float m_AngularDrag = 0.05f;

        [SerializeField]
        private bool m_UseGravity = true;

        [SerializeField]
        private bool m_IsKinematic;

        [SerializeField]
        private bool m_FreezeRotation;

        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;

        /// <summary>The forces added since the last step.</summary>
        private Vector3 force;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>Radians per second around each world axis.</summary>
        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool freezeRotation
        {
            get { return m_FreezeRotation; }
            set { m_FreezeRotation = value; }
        }

        /// <summary>A continuous force (ForceMode.Force): velocity += force / mass * step at the next step. A kinematic body ignores it.</summary>
        public void AddForce(Vector3 force)
        {
            if (!m_IsKinematic)
            {
                this.force += force;
            }
        }

        /// <summary>Live, on a live object that is active in the hierarchy.</summary>
        internal bool Counts()
        {
            return IsAlive(this) && IsAlive(m_GameObject) && !m_GameObject.isAsset && m_GameObject.activeInHierarchy;
        }

        /// <summary>Gravity, forces and drag, then the move and the turn of one step.</summary>
        internal void Integrate(float step)
        {
            Vector3 v = m_Velocity;
            if (m_UseGravity)
            {
                v += Physics.gravity * step;
            }
            v += force / Math.Max(m_Mass, 1e-7f) * step;
            force = Vector3.zero;
            v *= Clamp01(1f - m_Drag * step);
            m_Velocity = v;
            transform.position += v * step;

            if (m_FreezeRotation)
            {
                m_AngularVelocity = Vector3.zero;
                return;
            }
            m_AngularVelocity *= Clamp01(1f - m_AngularDrag * step);
            if (m_AngularVelocity != Vector3.zero)
            {
                transform.rotation = Quaternion.Euler(m_AngularVelocity * (Mathf.Rad2Deg * step)) * transform.rotation;
            }
        }

        /// <summary>
        /// Lets the joints on this object hold the body: springs first (they change the velocity),
        /// then the locking joints (they set the position and stop the body).
        /// </summary>
        internal void ApplyJoints(float step)
        {
            Joint[] joints = m_GameObject.GetComponents<Joint>();
            foreach (Joint joint in joints)
            {
                Vector3 target;
                if (joint is SpringJoint && joint.Target(out target))
                {
                    SpringJoint spring = (SpringJoint)joint;
                    float m = Math.Max(m_Mass, 1e-7f);
                    // Clamped so that one step never overshoots the target or reverses the velocity.
                    float pull = Math.Min(Math.Max(spring.spring, 0f) / m * step, 1f / step);
                    float damp = Math.Min(Math.Max(spring.damper, 0f) / m * step, 1f);
                    m_Velocity = m_Velocity * (1f - damp) + (target - transform.position) * pull;
                }
            }
            foreach (Joint joint in joints)
            {
                Vector3 target;
                if (!(joint is SpringJoint) && joint.Target(out target))
                {
                    transform.position = target;
                    m_Velocity = Vector3.zero;
                }
            }
        }

        /// <summary>True when a live joint of either body connects it to the other.</summary>
        internal static bool Joined(Rigidbody a, Rigidbody b)
        {
            return a != null && b != null && (a.HasJointTo(b) || b.HasJointTo(a));
        }

        private bool HasJointTo(Rigidbody other)
        {
            foreach (Joint joint in m_GameObject.GetComponents<Joint>())
            {
                if (ReferenceEquals(joint.connectedBody, other))
                {
                    return true;
                }
            }
            return false;
        }

        private static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public class Joint : Component
    {
        [SerializeField]
        private Rigidbody m_ConnectedBody;

        [SerializeField]
        private Vector3 m_Anchor;

        [SerializeField]
        private Vector3 m_ConnectedAnchor;

        public Rigidbody connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }

        /// <summary>The point of the body that is held (a world offset from the body's position).</summary>
        public Vector3 anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        /// <summary>Where the anchor is held (a world offset from the connected body's position).</summary>
        public Vector3 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set { m_ConnectedAnchor = value; }
        }

        /// <summary>Where the joint wants its body; false while the connected body is gone or inactive.</summary>
        internal bool Target(out Vector3 target)
        {
            target = Vector3.zero;
            if (!IsAlive(this) || m_ConnectedBody == null || !m_ConnectedBody.Counts())
            {
                return false;
            }
            target = m_ConnectedBody.transform.position + m_ConnectedAnchor - m_Anchor;
            return true;
        }
    }

    /// <summary>Holds its body at the anchor on all three axes.</summary>
    public class ConfigurableJoint : Joint
    {
    }

    /// <summary>
    /// Pulls its body towards the anchor: each step the velocity loses velocity * damper / mass *
    /// step and gains offset * spring / mass * step (both clamped so that one step never
    /// overshoots).
    /// </summary>
    public class SpringJoint : Joint
    {
        [SerializeField]
        private float m_Spring = 10f;

        [SerializeField]
        private float m_Damper = 0.2f;

        public float spring
        {
            get { return m_Spring; }
            set { m_Spring = value; }
        }

        public float damper
        {
            get { return m_Damper; }
            set { m_Damper = value; }
        }
    }
}
