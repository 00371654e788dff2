// Stand-in for the Xam.Plugins.Settings package, which the package registry does not serve.
// Only the members that Models/User.cs and Models/Contents.cs call. Values are kept in a JSON file
// named by PLUGIN_SETTINGS_FILE, by default settings.json under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<Settings> settings = new Lazy<Settings>(() => new Settings());

        public static Settings Current => settings.Value;
    }

    public class Settings
    {
        readonly string path;
        readonly Dictionary<string, object> values;

        public Settings()
        {
            path = Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Plugin.Settings", "settings.json");
            values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                : new Dictionary<string, object>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (values)
            {
                values[key] = value;
                Write();
            }
            return true;
        }

        public void Remove(string key)
        {
            lock (values)
                if (values.Remove(key))
                    Write();
        }

        void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(values));
        }
    }
}
