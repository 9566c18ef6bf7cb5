// Stand-in for UnityEngine's Object: the base of everything the engine owns. A destroyed object
// compares equal to null and converts to false, as in Unity. Instantiate copies a GameObject
// hierarchy the way Unity does (see ObjectCloner below); other objects (assets) are copied shallowly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using UnityEngine.Events;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        private static int lastInstanceId;

        private int instanceId;
        private string objectName = "";

        /// <summary>Set by Destroy; a destroyed object is "null" to the game code.</summary>
        internal bool isDestroyed;

        public Object()
        {
            instanceId = Interlocked.Increment(ref lastInstanceId);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        /// <summary>True for a live object; false for null or a destroyed object.</summary>
        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return false;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject root = original as GameObject;
            if (root == null && original is Component)
            {
                root = ((Component)original).gameObject;
            }
            if (root == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            return ObjectCloner.Clone(root, original);
        }

        /// <summary>
        /// Copy of an asset (ScriptableObject, Mesh, Material, ...): a shallow copy with its own id.
        /// Assets holding collections override it to copy them.
        /// </summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = Interlocked.Increment(ref lastInstanceId);
            copy.isDestroyed = false;
            return copy;
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Destroys at once (Unity waits for the end of the frame): a GameObject with its children
        /// (OnDisable, then OnDestroy, then detached), a component alone, or an asset.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).DestroyHierarchy();
            }
            else if (obj is Component)
            {
                Component component = (Component)obj;
                if (component is Transform)
                {
                    Console.Error.WriteLine("Destroying the transform component is not allowed.");
                    return;
                }
                component.gameObject.DestroyComponent(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Instantiate of a GameObject hierarchy: a new GameObject per original one and a new instance
    /// of each component (built by its parameterless constructor, so field initializers run) whose
    /// serialized fields are copied. Serialized fields are the public and [SerializeField] instance
    /// fields of every class up to Object, less [NonSerialized], static, const and readonly ones.
    /// References to objects inside the hierarchy point to their clones; arrays, List&lt;T&gt;,
    /// [Serializable] classes and structs are copied by the same rules; UnityEvents get their
    /// persistent listeners; anything else (delegates, dictionaries, interfaces) is not copied.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(GameObject root, Object original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();

            GameObject copy = CloneObjects(root, null, map, pairs);
            copy.name = root.name + "(Clone)";

            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }

            copy.RefreshActiveState();

            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        private static GameObject CloneObjects(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = GameObject.CreateUnattached(original.name, original.transform is RectTransform, false);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.hideFlags = original.hideFlags;
            copy.SetActiveQuietly(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;

            copy.transform.CopyLocalValues(original.transform);
            if (parent != null)
            {
                copy.transform.AttachQuietly(parent);
            }

            foreach (Component component in original.ComponentList())
            {
                if (component is Transform || component.isDestroyed)
                {
                    continue;
                }
                Component clone = copy.AttachNewComponent(component.GetType());
                map[component] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(component, clone));
            }

            for (int i = 0; i < original.transform.childCount; i++)
            {
                CloneObjects(original.transform.GetChild(i).gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        /// <summary>The serialized fields of type, from its own up to (not including) Object.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (fieldsByType.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is what Unity reads too.
                    if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
#pragma warning restore SYSLIB0050
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(field);
                    }
                }
            }
            result = list.ToArray();
            fieldsByType[type] = result;
            return result;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                object value;
                if (TryCopy(field.GetValue(source), field.FieldType, map, depth, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>The copy of value for a field of type type; false where the field is not copied.</summary>
        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (depth > MaxDepth)
            {
                return false;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = value as Object;
                Object mapped;
                if (!ReferenceEquals(reference, null) && map.TryGetValue(reference, out mapped))
                {
                    result = mapped;
                }
                else
                {
                    result = reference;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                result = value;
                return true;
            }
            if (type.IsValueType)
            {
                // The boxed value is already a copy; a [Serializable] struct also gets its
                // references remapped.
                if (value != null && IsSerializable(type) && !type.IsGenericType)
                {
                    CopyFields(value, value, type, map, depth + 1);
                }
                result = value;
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1)
                {
                    return false;
                }
                Array array = value as Array;
                if (array == null)
                {
                    result = null;
                    return true;
                }
                Type elementType = type.GetElementType();
                Array copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopy(array.GetValue(i), elementType, map, depth + 1, out element))
                    {
                        copy.SetValue(element, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = value as IList;
                if (list == null)
                {
                    result = null;
                    return true;
                }
                Type elementType = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    object element;
                    if (TryCopy(item, elementType, map, depth + 1, out element))
                    {
                        copy.Add(element);
                    }
                }
                result = copy;
                return true;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                UnityEventBase unityEvent = value as UnityEventBase;
                if (unityEvent == null)
                {
                    return false;
                }
                result = unityEvent.CloneWith(target =>
                {
                    Object mapped;
                    return !ReferenceEquals(target, null) && map.TryGetValue(target, out mapped) ? mapped : target;
                });
                return true;
            }
            if (type.IsClass && !type.IsAbstract && IsSerializable(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                if (value == null)
                {
                    // Unity never leaves such a field null: keep the new instance's own value.
                    return false;
                }
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the null serialized fields of target the values Unity's serializer gives them
        /// when it loads an asset: an empty string, array or list, a new [Serializable] class
        /// (filled the same way); [Serializable] structs are filled too. References to Objects stay null.
        /// </summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (type == typeof(string) && value == null)
                {
                    field.SetValue(target, string.Empty);
                }
                else if (type.IsArray && type.GetArrayRank() == 1 && value == null)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value == null)
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (!typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsPrimitive && !type.IsEnum && IsSerializable(type) && !type.IsGenericType
                    && (value != null || type.IsClass && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
                {
                    value = value ?? Activator.CreateInstance(type, true);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>Marked [Serializable] and not one of .NET's own types (which Unity does not serialize).</summary>
        private static bool IsSerializable(Type type)
        {
#pragma warning disable SYSLIB0050 // [Serializable] is what Unity reads too.
            return (type.Attributes & TypeAttributes.Serializable) != 0
#pragma warning restore SYSLIB0050
                && (type.Namespace == null || !(type.Namespace == "System" || type.Namespace.StartsWith("System.")));
        }
    }
}
