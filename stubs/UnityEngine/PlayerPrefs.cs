// Stand-in for UnityEngine's PlayerPrefs: ints by key, kept in the JSON file
// playerprefs.json under Application.persistentDataPath ({"key": value, ...}). The file is read on
// first use (again after the path changes or after PlayerLoop.Reset) and written on every change
// and on Save, so nothing is lost if the process ends.
using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private static Dictionary<string, int> values;
        private static string loadedPath;

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        /// <summary>The values, (re)read from the file when none are loaded or the path changed.</summary>
        private static Dictionary<string, int> Values()
        {
            string path = FilePath();
            if (values != null && path == loadedPath)
            {
                return values;
            }
            values = new Dictionary<string, int>(StringComparer.Ordinal);
            loadedPath = path;
            if (File.Exists(path))
            {
                JObject json = JObject.Parse(File.ReadAllText(path));
                foreach (JProperty property in json.Properties())
                {
                    if (property.Value.Type == JTokenType.Integer)
                    {
                        values[property.Name] = (int)(long)property.Value;
                    }
                }
            }
            return values;
        }

        private static void Write()
        {
            var json = new JObject();
            var keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                json[key] = values[key];
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            File.WriteAllText(loadedPath, json.ToString(Formatting.Indented));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Write();
        }

        public static void Save()
        {
            Values();
            Write();
        }

        /// <summary>Forgets the loaded values, so the next use reads the file again.</summary>
        internal static void ClearCache()
        {
            values = null;
            loadedPath = null;
        }
    }
}
