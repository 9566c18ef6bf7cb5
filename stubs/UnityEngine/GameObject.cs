// Stand-in for UnityEngine's GameObject: a named object holding a Transform (or RectTransform) and
// components, with its own and its hierarchy's active state.
//
// Assets versus live objects. `new GameObject(...)` and Instantiate make live objects: they are in
// the scene (scene.IsValid() is true), the frame loop sends their behaviours the MonoBehaviour
// messages, and PlayerLoop.Reset destroys them. Assets (prefabs that Resources hands out) are built
// by the loader with the internal `GameObject.CreateAsset(name)` / `CreateAsset(name, rectTransform)`
// for every object of the tree, joined with `transform.SetParent(parent, false)`, and filled with
// `AddComponent(type)`: they get no messages, no scene query finds them, their scene is not valid,
// and Instantiate turns them into live copies. `AddComponent<RectTransform>()` (as in Unity) or the
// internal `UseRectTransform()` gives an object a RectTransform in place of its Transform.
using System;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";

        /// <summary>True for the objects of a Resources asset: no messages, not in the scene.</summary>
        internal bool isAsset;

        /// <summary>Set while Destroy sends OnDisable and OnDestroy: the object counts as inactive.</summary>
        internal bool isDestroying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name, false, false);
        }

        private GameObject(bool unused)
        {
        }

        /// <summary>An asset object (see the top of this file) with a Transform.</summary>
        internal static GameObject CreateAsset(string name)
        {
            return CreateUnattached(name, false, true);
        }

        /// <summary>An asset object with a RectTransform when rectTransform is true.</summary>
        internal static GameObject CreateAsset(string name, bool rectTransform)
        {
            return CreateUnattached(name, rectTransform, true);
        }

        /// <summary>A new object with only its transform, which gets no messages yet.</summary>
        internal static GameObject CreateUnattached(string name, bool rectTransform, bool asset)
        {
            GameObject go = new GameObject(false);
            go.Init(name, rectTransform, asset);
            return go;
        }

        private void Init(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!asset)
            {
                PlayerLoop.RegisterObject(this);
            }
        }

        #region Properties

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || isDestroying || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Valid for live objects; not for assets or destroyed objects.</summary>
        public Scene scene
        {
            get { return new Scene(!isAsset && !isDestroyed); }
        }

        #endregion

        #region Active state

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            RefreshActiveState();
        }

        /// <summary>Sets activeSelf without messages (while Instantiate builds a copy).</summary>
        internal void SetActiveQuietly(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>
        /// Brings every component of this object and its children in line with the active state:
        /// Awake for those first active, OnEnable/OnDisable where isActiveAndEnabled changed, and
        /// coroutines stopped on objects no longer active.
        /// </summary>
        internal void RefreshActiveState()
        {
            if (isAsset || isDestroyed)
            {
                return;
            }
            foreach (Component component in components.ToArray())
            {
                if (component.isDestroyed)
                {
                    continue;
                }
                if (!component.awoken && activeInHierarchy)
                {
                    component.Awaken();
                }
                component.RefreshEnabledState();
                if (!activeInHierarchy && component is MonoBehaviour)
                {
                    PlayerLoop.StopCoroutines((MonoBehaviour)component, null);
                }
            }
            foreach (Transform child in m_Transform.ChildList().ToArray())
            {
                child.gameObject.RefreshActiveState();
            }
        }

        #endregion

        #region Components

        /// <summary>The live component list (the transform first).</summary>
        internal List<Component> ComponentList()
        {
            return components;
        }

        /// <summary>A new component of type on this object, without any message.</summary>
        internal Component AttachNewComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            components.Add(component);
            PlayerLoop.structureVersion++;
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type.");
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform))
                {
                    UseRectTransform();
                    return m_Transform;
                }
                Console.Error.WriteLine("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            Component component = AttachNewComponent(componentType);
            if (!isAsset && activeInHierarchy)
            {
                component.Awaken();
                component.RefreshEnabledState();
            }
            return component;
        }

        /// <summary>Replaces the Transform with a RectTransform that keeps its values, parent and children.</summary>
        internal void UseRectTransform()
        {
            if (m_Transform is RectTransform)
            {
                return;
            }
            Transform old = m_Transform;
            RectTransform rect = new RectTransform();
            rect.m_GameObject = this;
            rect.TakeOver(old);
            m_Transform = rect;
            components[0] = rect;
            old.isDestroyed = true;
        }

        /// <summary>Removes a component: OnDisable, OnDestroy, then gone.</summary>
        internal void DestroyComponent(Component component)
        {
            if (!components.Contains(component))
            {
                component.isDestroyed = true;
                return;
            }
            component.destroying = true;
            component.RefreshEnabledState();
            if (component is MonoBehaviour)
            {
                PlayerLoop.StopCoroutines((MonoBehaviour)component, null);
                if (component.awoken && !isAsset)
                {
                    Messages.Send(component, "OnDestroy");
                }
            }
            component.isDestroyed = true;
            components.Remove(component);
            PlayerLoop.structureVersion++;
        }

        /// <summary>Destroys this object and its children: OnDisable, OnDestroy, then detached.</summary>
        internal void DestroyHierarchy()
        {
            if (isAsset)
            {
                Console.Error.WriteLine("Destroying assets is not permitted to avoid data loss (" + name + ").");
                return;
            }
            var all = new List<GameObject>();
            CollectHierarchy(all);
            foreach (GameObject go in all)
            {
                go.isDestroying = true;
            }
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components.ToArray())
                {
                    component.RefreshEnabledState();
                    if (component is MonoBehaviour)
                    {
                        PlayerLoop.StopCoroutines((MonoBehaviour)component, null);
                            }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour && component.awoken)
                    {
                        Messages.Send(component, "OnDestroy");
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components)
                {
                    component.isDestroyed = true;
                }
                go.isDestroyed = true;
                PlayerLoop.UnregisterObject(go);
            }
            m_Transform.DetachQuietly();
        }

        private void CollectHierarchy(List<GameObject> all)
        {
            all.Add(this);
            foreach (Transform child in m_Transform.ChildList())
            {
                child.gameObject.CollectHierarchy(all);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            CollectComponents(typeof(T), includeInactive, found);
            var result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectComponents(type, includeInactive, found);
            return found.ToArray();
        }

        /// <summary>The first T on this object or its ancestors, among active objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T component = t.gameObject.GetComponent<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Depth first, this object first; inactive objects only when includeInactive.</summary>
        private void CollectComponents(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    found.Add(component);
                }
            }
            foreach (Transform child in m_Transform.ChildList())
            {
                child.gameObject.CollectComponents(type, includeInactive, found);
            }
        }

        #endregion
    }
}
