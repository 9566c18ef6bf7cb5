// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings by key, kept in the JSON file
// playerprefs.json under Application.persistentDataPath ({"key": value, ...}). The file is read on
// first use (again after the path changes or after PlayerLoop.Reset) and written on every change
// and on Save, so nothing is lost if the process ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private static Dictionary<string, object> values;
        private static string loadedPath;

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        /// <summary>The values, (re)read from the file when none are loaded or the path changed.</summary>
        private static Dictionary<string, object> Values()
        {
            string path = FilePath();
            if (values != null && path == loadedPath)
            {
                return values;
            }
            values = new Dictionary<string, object>(StringComparer.Ordinal);
            loadedPath = path;
            if (File.Exists(path))
            {
                JObject json = JObject.Parse(File.ReadAllText(path));
                foreach (JProperty property in json.Properties())
                {
                    switch (property.Value.Type)
                    {
                        case JTokenType.Integer:
                            values[property.Name] = (int)(long)property.Value;
                            break;
                        case JTokenType.Float:
                            values[property.Name] = (float)(double)property.Value;
                            break;
                        case JTokenType.String:
                            values[property.Name] = (string)property.Value;
                            break;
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
                object value = values[key];
                if (value is int)
                {
                    json[key] = (int)value;
                }
                else if (value is float)
                {
                    // The float's shortest text, so 0.1f is written as 0.1.
                    json[key] = double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                }
                else
                {
                    json[key] = (string)value;
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            File.WriteAllText(loadedPath, json.ToString(Formatting.Indented));
        }

        private static void Set(string key, object value)
        {
            Values()[key] = value;
            Write();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key))
            {
                Write();
            }
        }

        public static void DeleteAll()
        {
            Values().Clear();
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
