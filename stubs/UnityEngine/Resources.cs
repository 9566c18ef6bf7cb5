// Stand-in for UnityEngine's Resources (and TextAsset): assets by path, as Unity finds them under
// the Resources folders: no extension, '/' separators, case-sensitive. The assets come from a
// registry, Resources.Register(path, asset), which ResourcesLoader fills from the files under
// Resources/ beside the program (its top says the format), each read when it is first asked for. A
// prefab is registered as its root GameObject (built as an asset, see GameObject.cs); asking for a
// component type gives that component of the root.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        /// <summary>
        /// Adds an asset under path ("Prefabs/Cameras/camera.main", no extension); a null asset is
        /// read from its file by ResourcesLoader when asked for.
        /// </summary>
        internal static void Register(string path, Object asset)
        {
            assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>The first asset at exactly path that is (or, for a prefab, has) a systemTypeInstance.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            ResourcesLoader.Scan();
            foreach (var entry in assets.ToArray())
            {
                if (entry.Key == path)
                {
                    Object found = As(entry.Value ?? ResourcesLoader.Get(entry.Key), systemTypeInstance);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Every asset of type T at path or anywhere under the folder path ("" means all), ordered
        /// by path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            ResourcesLoader.Scan();
            string folder = path.TrimEnd('/');
            var found = new List<KeyValuePair<string, T>>();
            foreach (var entry in assets.ToArray())
            {
                if (folder.Length == 0 || entry.Key == folder || entry.Key.StartsWith(folder + "/", StringComparison.Ordinal))
                {
                    T asset = (T)As(entry.Value ?? ResourcesLoader.Get(entry.Key), typeof(T));
                    if (asset != null)
                    {
                        found.Add(new KeyValuePair<string, T>(entry.Key, asset));
                    }
                }
            }
            found.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
            var result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = found[i].Value;
            }
            return result;
        }

        /// <summary>Nothing to free: a finished operation.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(true);
        }

        private static Object As(Object asset, Type type)
        {
            if (!Object.IsAlive(asset))
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            return null;
        }
    }

    /// <summary>A text file asset (the Json/ files).</summary>
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset()
        {
            m_Text = "";
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text
        {
            get { return m_Text; }
        }
    }
}
