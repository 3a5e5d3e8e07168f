// Stand-in for Unity's Application, Screen, Debug and PlayerPrefs (Unity engine, not available here).
// persistentDataPath comes from the environment variable GAME_PERSISTENT_DATA_PATH (default: a
// "RacingGame" folder in the user's local application data); PlayerPrefs live in a file there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's application settings, screen size, logging and PlayerPrefs with plain
    /// fields and files; the device language is guessed from the UI culture by matching the first
    /// word of its English name to an enum value, and PlayerPrefs holds one JSON dictionary that is
    /// loaded on first access.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public const string PersistentPathVariable = "GAME_PERSISTENT_DATA_PATH";

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RacingGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The game's package, as on Android (the .apk): read-only, so nothing can be written under it.
        public static string dataPath => Path.Combine(persistentDataPath, "base.apk");

        public static bool isEditor => false;

        /// <summary>
        /// Unity's Application.version is a read-only property taken from the build; here it is a
        /// fixed, writable field.
        /// </summary>
        public static string version = "1.0";

        public static int targetFrameRate = -1;

        /// <summary>The device's language; the host may set it (default: the current culture's).</summary>
        public static SystemLanguage systemLanguage = FromCulture(CultureInfo.CurrentUICulture);

        /// <summary>A setting of the host; default: reachable.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// This only logs the URL, whereas Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        // The host decides when its run ends; the request is logged.
        public static void Quit() => Debug.Log("Application.Quit");

        static SystemLanguage FromCulture(CultureInfo culture)
        {
            if (culture.Name.StartsWith("zh", StringComparison.Ordinal))
                return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                    ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                if (l.ToString() == culture.EnglishName.Split(' ')[0]) return l;
            return culture.TwoLetterISOLanguageName == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + message;
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string s_File;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                s_Values = File.Exists(s_File)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_File))
                    : new Dictionary<string, JsonElement>();
                return s_Values;
            }
        }

        internal static void Reload() => s_Values = null;

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(s_File, JsonSerializer.Serialize(Values));
    }
}
