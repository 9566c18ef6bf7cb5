// Stand-in for Unity's asset import: reads the assets under the Resources/ folders (copied to the
// build output as one folder, Resources/) and registers them with Resources. One plain JSON format:
//
//   X.json, X.txt      a TextAsset named X holding the file's text ("Json/structure.store").
//   X.asset            a ScriptableObject or an art placeholder:
//                        {"type": "Telretor.TelretorSettings", "publisher": "TELRETOR", ...}
//                        {"type": "Mesh"}   {"type": "AudioClip", "length": 1.5}
//   X.prefab           a tree of objects:
//                        {"active": true, "layer": "Ground", "tag": "Bot", "rect": true,
//                         "position": [0, 0, 0], "rotation": [0, 0, 0], "scale": [1, 1, 1],
//                         "components": [{"type": "BoxCollider", "size": [1, 1, 1]}, ...],
//                         "children": [{"name": "start", ...}, ...]}
//                      The root is named after the file; every child has a "name".
//
// An asset's path is its path under Resources/ without the last extension. As Unity's serializer
// does, a serialized field left out is never null: strings, arrays and lists are empty, and
// [Serializable] classes are new instances. A "type" is a full type
// name, or a simple one where only one component or asset type has it. The other keys of a
// component or asset are its fields (public or [SerializeField]) or settable properties, by name:
//   numbers, strings, booleans; enums by member name; Vector2/3/4 as [x, y, z, w]; Quaternion as
//   Euler angles [x, y, z]; Color as "#RRGGBB" or [r, g, b, a]; Rect as [x, y, w, h];
//   arrays and lists as JSON arrays; [Serializable] classes and structs as JSON objects;
//   an object of the same tree as its path from the root ("panel/start") or its name (the first
//   found, depth first); for a component type, that object's component of the type;
//   another asset as "@path" ("@Prefabs/Entities/coin", "@Settings/pattern.1"); an art type (mesh,
//   material, sprite, texture, audio clip, ...) with no file at that path gets a blank placeholder
//   named after the path's last part, one per path;
//   a UnityEvent as [{"target": "path or name", "method": "OnStartClick"}], calling the first
//   component of the target that has that parameterless method.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json.Linq;

using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ResourcesLoader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<string, string> files = new Dictionary<string, string>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static bool scanned;

        /// <summary>The folder the assets are read from: Resources/ beside the program.</summary>
        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>Registers every asset file under Root once, each read when it is first asked for.</summary>
        internal static void Scan()
        {
            if (scanned)
            {
                return;
            }
            scanned = true;
            if (!Directory.Exists(Root))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
                string path = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                files[path] = file;
                Resources.Register(path, null);
            }
        }

        /// <summary>The asset at path, read now if it was not yet; null where there is no file.</summary>
        internal static Object Get(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file;
            if (!files.TryGetValue(path, out file))
            {
                return null;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            switch (Path.GetExtension(file))
            {
                case ".json":
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file)) { name = name };
                    loaded[path] = asset;
                    break;
                case ".prefab":
                    asset = LoadPrefab(path, name, JObject.Parse(File.ReadAllText(file)));
                    break;
                case ".asset":
                    asset = LoadAsset(path, name, JObject.Parse(File.ReadAllText(file)));
                    break;
            }
            return asset;
        }

        #region Assets

        private static Object LoadAsset(string path, string name, JObject json)
        {
            Type type = FindType((string)json["type"], path);
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            loaded[path] = asset;
            ObjectCloner.FillDefaults(asset);
            Fill(asset, json, null, path);
            return asset;
        }

        /// <summary>
        /// The tree is built first and registered, then the fields are filled, so that references
        /// inside it, and between prefabs, find their objects.
        /// </summary>
        private static Object LoadPrefab(string path, string name, JObject json)
        {
            var fills = new List<KeyValuePair<Object, JObject>>();
            GameObject root = Build(json, name, null, fills, path);
            loaded[path] = root;
            foreach (var fill in fills)
            {
                Fill(fill.Key, fill.Value, root, path);
            }
            return root;
        }

        private static GameObject Build(JObject json, string name, GameObject parent, List<KeyValuePair<Object, JObject>> fills, string path)
        {
            GameObject go = GameObject.CreateAsset(name, (bool?)json["rect"] ?? false);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.SetActiveQuietly((bool?)json["active"] ?? true);
            if (json["layer"] != null)
            {
                go.layer = json["layer"].Type == JTokenType.Integer ? (int)json["layer"] : LayerMask.NameToLayer((string)json["layer"]);
            }
            if (json["tag"] != null)
            {
                go.tag = (string)json["tag"];
            }
            if (json["position"] != null)
            {
                go.transform.localPosition = (Vector3)Convert(json["position"], typeof(Vector3), null, path);
            }
            if (json["rotation"] != null)
            {
                go.transform.localEulerAngles = (Vector3)Convert(json["rotation"], typeof(Vector3), null, path);
            }
            if (json["scale"] != null)
            {
                go.transform.localScale = (Vector3)Convert(json["scale"], typeof(Vector3), null, path);
            }
            foreach (JObject component in json["components"] ?? new JArray())
            {
                Type type = FindType((string)component["type"], path);
                Component added = type == typeof(RectTransform) || type == typeof(Transform) ? go.transform : go.AddComponent(type);
                ObjectCloner.FillDefaults(added);
                fills.Add(new KeyValuePair<Object, JObject>(added, component));
            }
            foreach (JObject child in json["children"] ?? new JArray())
            {
                Build(child, (string)child["name"], go, fills, path);
            }
            return go;
        }

        #endregion

        #region Values

        /// <summary>Sets each key but "type" on target's field or settable property of that name.</summary>
        private static void Fill(object target, JObject json, GameObject root, string path)
        {
            foreach (var property in json.Properties())
            {
                if (property.Name == "type" || property.Name == "name" && target is Object)
                {
                    continue;
                }
                FieldInfo field = FindField(target.GetType(), property.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(property.Value, field.FieldType, root, path));
                    continue;
                }
                PropertyInfo setter = target.GetType().GetProperty(property.Name, Members);
                if (setter == null || setter.GetSetMethod(true) == null)
                {
                    throw new InvalidDataException(string.Format("{0}: {1} has no field {2}", path, target.GetType().Name, property.Name));
                }
                setter.SetValue(target, Convert(property.Value, setter.PropertyType, root, path));
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (field != null && !field.IsInitOnly && !field.IsLiteral && !name.EndsWith("k__BackingField"))
                {
                    return field;
                }
            }
            return null;
        }

        private static object Convert(JToken json, Type type, GameObject root, string path)
        {
            if (json.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return json.Type == JTokenType.Integer ? Enum.ToObject(type, (int)json) : Enum.Parse(type, (string)json);
            }
            if (type == typeof(string) || type.IsPrimitive || type == typeof(decimal))
            {
                return json.ToObject(type);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                float[] v = json.Select(x => (float)x).Concat(new float[4]).ToArray();
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                if (type == typeof(Vector4)) return new Vector4(v[0], v[1], v[2], v[3]);
                if (type == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
                return new Rect(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                Color color;
                if (json.Type == JTokenType.String)
                {
                    if (!ColorUtility.TryParseHtmlString((string)json, out color))
                    {
                        throw new InvalidDataException(path + ": not a colour: " + json);
                    }
                }
                else
                {
                    float[] c = json.Select(x => (float)x).Concat(new float[] { 1, 1, 1, 1 }).ToArray();
                    color = new Color(c[0], c[1], c[2], json.Count() > 3 ? c[3] : 1);
                }
                return type == typeof(Color) ? (object)color : (Color32)color;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var unityEvent = (UnityEventBase)Activator.CreateInstance(type);
                foreach (JObject call in json)
                {
                    string method = (string)call["method"];
                    GameObject target = Find(root, (string)call["target"], path);
                    Component owner = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(method, Members, null, Type.EmptyTypes, null) != null);
                    if (owner == null)
                    {
                        throw new InvalidDataException(string.Format("{0}: nothing on {1} has a method {2}", path, target.name, method));
                    }
                    unityEvent.AddPersistentListener(owner, method);
                }
                return unityEvent;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference((string)json, type, root, path);
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.Count());
                int i = 0;
                foreach (JToken item in json)
                {
                    array.SetValue(Convert(item, element, root, path), i++);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JToken item in json)
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], root, path));
                }
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            ObjectCloner.FillDefaults(value);
            Fill(value, (JObject)json, root, path);
            return value;
        }

        private static Object Reference(string text, Type type, GameObject root, string path)
        {
            if (text.StartsWith("@"))
            {
                string asset = text.Substring(1);
                Object found = Resources.Load(asset, type);
                if (found == null && !files.ContainsKey(asset) && IsArt(type))
                {
                    found = Placeholder(asset, type);
                }
                if (found == null)
                {
                    throw new InvalidDataException(string.Format("{0}: no {1} at {2}", path, type.Name, asset));
                }
                return found;
            }
            GameObject go = Find(root, text, path);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return go;
            }
            Component component = go.GetComponent(type);
            if (component == null)
            {
                throw new InvalidDataException(string.Format("{0}: {1} has no {2}", path, text, type.Name));
            }
            return component;
        }

        /// <summary>The object at a path from the root ("panel/start"), or else the first of that name.</summary>
        private static GameObject Find(GameObject root, string name, string path)
        {
            if (root == null)
            {
                throw new InvalidDataException(path + ": an asset names an object: " + name);
            }
            Transform found = name == root.name ? root.transform : root.transform.Find(name) ?? FindByName(root.transform, name);
            if (found == null)
            {
                throw new InvalidDataException(string.Format("{0}: no object {1}", path, name));
            }
            return found.gameObject;
        }

        private static Transform FindByName(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool IsArt(Type type)
        {
            return typeof(Mesh).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type)
                || typeof(Texture).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type) || typeof(Audio.AudioMixerGroup).IsAssignableFrom(type);
        }

        private static Object Placeholder(string path, Type type)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
            {
                asset = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[path] = asset;
            }
            return asset;
        }

        private static Type FindType(string name, string path)
        {
            Type type;
            if (types.TryGetValue(name, out type))
            {
                return type;
            }
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).Where(t => typeof(Object).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            var matches = all.Where(t => t.FullName == name).ToList();
            if (matches.Count == 0)
            {
                matches = all.Where(t => t.Name == name).ToList();
            }
            if (matches.Count != 1)
            {
                throw new InvalidDataException(string.Format("{0}: {1} type {2}", path, matches.Count == 0 ? "no" : "more than one", name));
            }
            return types[name] = matches[0];
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        #endregion
    }
}
