// Stand-in for UnityEngine.PlayerPrefs (no engine here): typed key/value pairs kept in a text file under EngineHost.PlayerPrefsFolder, loaded lazily and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        // Drops the in-memory copy; the next access reads the file again.
        internal static void Unload()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(EngineHost.PlayerPrefsFolder, FileName); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = Load(path);
                    s_LoadedFrom = path;
                }
                return s_Values;
            }
        }

        // One entry a line: type letter (i, f, s), key and value, separated by tabs, with \t \n \r \\ escaped.
        private static Dictionary<string, object> Load(string path)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                    {
                        continue;
                    }
                    string key = Unescape(parts[1]);
                    string text = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i":
                            int i;
                            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                            {
                                values[key] = i;
                            }
                            break;
                        case "f":
                            float f;
                            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                            {
                                values[key] = f;
                            }
                            break;
                        case "s":
                            values[key] = text;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        private static void Write()
        {
            Dictionary<string, object> values = Values;
            string path = FilePath;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type;
                string text;
                if (pair.Value is int)
                {
                    type = "i";
                    text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float)
                {
                    type = "f";
                    text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    text = (string)pair.Value;
                }
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + ".tmp";
                File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
                File.Move(temp, path, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + path + ": " + e.Message);
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
            {
                return s;
            }
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char n = s[i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            Values[key] = value;
            // Each Set rewrites the whole file at once, whereas Unity keeps changes in memory and
            // writes them to disk on Save or when the application quits.
            Write();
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
            Set(key, value ?? "");
        }

        // A key stored with another type reads as the default, as in Unity.
        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        /// <summary>
        /// Only the overloads that take a default are offered here for floats and strings. Unity
        /// also has GetFloat(key) and GetString(key), which default to 0 and an empty string, and
        /// it has DeleteKey and DeleteAll.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            Write();
        }
    }
}
