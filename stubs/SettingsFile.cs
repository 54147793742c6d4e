// Stand-in for the script hook's settings file: one name=value line per setting in a text file.
using System.Collections.Generic;
using System.IO;

namespace GTA
{
    /// <summary>
    /// A script's settings, read when the script is created and written by Save
    /// </summary>
    public class SettingsFile
    {
        private readonly string path;

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public SettingsFile(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }

        /// <summary>
        /// Returns the value, or null when the name is missing
        /// </summary>
        public string GetValueString(string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        public bool GetValueBool(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetValueString(name), out value) ? value : defaultValue;
        }

        public int GetValueInteger(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetValueString(name), out value) ? value : defaultValue;
        }

        public void SetValue(string name, string value)
        {
            values[name] = value;
        }

        public void SetValue(string name, bool value)
        {
            SetValue(name, value.ToString());
        }

        public void SetValue(string name, int value)
        {
            SetValue(name, value.ToString());
        }

        public void Clear()
        {
            values.Clear();
        }

        public void Save()
        {
            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }
}
