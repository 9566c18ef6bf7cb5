// Stand-in for UnityEngine's Component: something attached to a GameObject. It mirrors the
// GameObject's name, tag, transform and component queries, and carries the engine's bookkeeping of
// the MonoBehaviour life cycle (awoken, enabled state, started).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// <summary>Awake has run (or, for built-in components, the object has been active once).</summary>
        internal bool awoken;

        /// <summary>isActiveAndEnabled as last reported through OnEnable/OnDisable.</summary>
        internal bool enabledState;

        /// <summary>Start has run.</summary>
        internal bool started;

        /// <summary>Set while Destroy sends OnDisable and OnDestroy.</summary>
        internal bool destroying;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        #region Life cycle

        /// <summary>Whether the component itself is on (Behaviour.enabled); always on here.</summary>
        internal virtual bool IsEnabledSelf()
        {
            return true;
        }

        /// <summary>Runs Awake once, the first time the (live) object is active.</summary>
        internal void Awaken()
        {
            if (awoken)
            {
                return;
            }
            awoken = true;
            if (this is MonoBehaviour)
            {
                PlayerLoop.RegisterBehaviour((MonoBehaviour)this);
                Messages.Send(this, "Awake");
            }
        }

        /// <summary>Sends OnEnable/OnDisable when isActiveAndEnabled has changed since last time.</summary>
        internal void RefreshEnabledState()
        {
            bool now = awoken && !isDestroyed && !destroying && !m_GameObject.isAsset
                && m_GameObject.activeInHierarchy && IsEnabledSelf();
            if (now == enabledState)
            {
                return;
            }
            enabledState = now;
            if (this is MonoBehaviour)
            {
                Messages.Send(this, now ? "OnEnable" : "OnDisable");
            }
        }

        #endregion

        #region Component queries

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type t)
        {
            return m_GameObject.GetComponentsInChildren(t);
        }

        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren(t, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        #endregion
    }
}
