// Stand-in for MAUI Essentials storage (see README): the app's data folder on this machine and
// key-value preferences kept in a JSON file in that folder.
using System.Text.Json;

namespace Microsoft.Maui.Storage
{
    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        /// <summary>MAUI_APPDATA moves the folder (tests use their own).</summary>
        public string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("MAUI_APPDATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SynoTia");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Preferences
    {
        private static readonly object Gate = new();

        private static string FilePath => Path.Combine(FileSystem.Current.AppDataDirectory, "preferences.json");

        private static Dictionary<string, JsonElement> Load()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, JsonElement>();
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? new();
        }

        private static void Save(Dictionary<string, JsonElement> values) =>
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        /// <summary>
        /// Unlike MAUI, whose Preferences accept only a fixed set of simple types, this stub stores
        /// and reads any type through JSON, and every call rereads the whole file.
        /// </summary>
        public static T Get<T>(string key, T defaultValue)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
            }
        }

        public static void Set<T>(string key, T value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = JsonSerializer.SerializeToElement(value);
                Save(values);
            }
        }

        public static bool ContainsKey(string key)
        {
            lock (Gate) return Load().ContainsKey(key);
        }

        public static void Remove(string key)
        {
            lock (Gate)
            {
                var values = Load();
                if (values.Remove(key)) Save(values);
            }
        }

        public static void Clear()
        {
            lock (Gate) Save(new Dictionary<string, JsonElement>());
        }
    }
}
