// Stand-in for Xamarin.Essentials.Preferences (the phone's key-value store), written for this
// project. Values are kept in preferences.json in the folder that REWARDS_PREFERENCES names
// (default: the user's local application-data folder, as the phone keeps them per app).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object padlock = new object();

        /// <summary>
        /// The file is named again on every call, so a changed setting takes effect at once.
        /// </summary>
        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("REWARDS_PREFERENCES");
                if (string.IsNullOrEmpty(folder))
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(folder, "preferences.json");
            }
        }

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private static void Change(Action<Dictionary<string, string>> change)
        {
            lock (padlock)
            {
                var values = Load();
                change(values);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        public static bool ContainsKey(string key)
        {
            lock (padlock)
                return Load().ContainsKey(key);
        }

        public static string Get(string key, string defaultValue)
        {
            lock (padlock)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            return bool.TryParse(Get(key, (string)null), out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            Change(values => values[key] = value);
        }

        public static void Set(string key, bool value)
        {
            Set(key, value.ToString());
        }

        public static void Remove(string key)
        {
            Change(values => values.Remove(key));
        }
    }
}
