// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // Values (the game keeps ints only) live in a text file, one "key<TAB>value" a line; every change is written at once.
    public static class PlayerPrefs
    {
        static string filePath = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(filePath))
                    {
                        foreach (string line in File.ReadAllLines(filePath))
                        {
                            string[] parts = line.Split('\t');
                            values[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> entry in Values)
                lines.Add(entry.Key + "\t" + entry.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(filePath, lines);
        }
    }
}
