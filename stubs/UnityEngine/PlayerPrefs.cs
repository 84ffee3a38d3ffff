// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // Values live in a text file, one "key<TAB>type<TAB>value" a line; every change is written at once.
    public static class PlayerPrefs
    {
        static string filePath = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(filePath))
                    {
                        foreach (string line in File.ReadAllLines(filePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length < 3) continue;
                            string text = string.Join("\t", parts, 2, parts.Length - 2);
                            if (parts[1] == "int") values[parts[0]] = int.Parse(text, CultureInfo.InvariantCulture);
                            else if (parts[1] == "float") values[parts[0]] = float.Parse(text, CultureInfo.InvariantCulture);
                            else values[parts[0]] = text;
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> entry in Values)
            {
                string type = entry.Value is int ? "int" : (entry.Value is float ? "float" : "string");
                string text = entry.Value is float ? ((float)entry.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                lines.Add(entry.Key + "\t" + type + "\t" + text);
            }
            File.WriteAllLines(filePath, lines);
        }
    }
}
