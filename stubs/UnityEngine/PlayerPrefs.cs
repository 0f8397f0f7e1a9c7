// Stand-in for the game engine's PlayerPrefs: typed keys kept in one plain-text file,
// persistentDataPath/PlayerPrefs.txt, one "type key=value" line each (type int, float or string),
// written on every change so progress survives a restart and a tester can read or edit it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            Parse(line);
                        }
                    }
                }
                return values;
            }
        }

        private static void Parse(string line)
        {
            int space = line.IndexOf(' ');
            int equals = line.IndexOf('=');
            if (space < 0 || equals < space)
            {
                return;
            }
            string type = line.Substring(0, space);
            string key = line.Substring(space + 1, equals - space - 1);
            string text = line.Substring(equals + 1);
            switch (type)
            {
                case "int":
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    break;
                case "float":
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                    break;
                case "string":
                    values[key] = text.Replace("\\n", "\n").Replace("\\\\", "\\");
                    break;
            }
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                if (pair.Value is int)
                {
                    text.Append("int ").Append(pair.Key).Append('=').Append(((int)pair.Value).ToString(CultureInfo.InvariantCulture));
                }
                else if (pair.Value is float)
                {
                    text.Append("float ").Append(pair.Key).Append('=').Append(((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                }
                else
                {
                    text.Append("string ").Append(pair.Key).Append('=').Append(((string)pair.Value).Replace("\\", "\\\\").Replace("\n", "\\n"));
                }
                text.Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each Set rewrites the whole file here, unlike Unity, which keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
