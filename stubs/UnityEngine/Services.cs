// Stand-in for Unity's services (UnityEngine, UnityEngine.SceneManagement, UnityEngine.SocialPlatforms):
// saved data, the application, the stand-in internet, logging, scenes and the social platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Prints only the type and message, unlike Unity, which logs the stack trace too.
        /// </summary>
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
    }

    public static class Application
    {
        /// <summary>The setting DATA_PATH, else a folder in the user's application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
                Directory.CreateDirectory(path);
                return Path.GetFullPath(path);
            }
        }
        public static string identifier => "com.example.trafficracer";
        public static string openedURL;
        public static bool quitting;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// Only sets a flag, where Unity ends the player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            // Rewrites the whole file on each set, whereas Unity writes saved data on
            // PlayerPrefs.Save or on quitting.
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, JsonSerializer.SerializeToElement(value));
        public static void SetString(string key, string value) => Set(key, JsonSerializer.SerializeToElement(value));

        /// <summary>Every saved key with its value, in key order.</summary>
        public static IEnumerable<string> Lines() => Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value);
    }

    /// <summary>
    /// The stand-in internet: never leaves this machine. scheme://host/path is read from the file
    /// WWW_ROOT/host/path; an address without a path is answered when the folder WWW_ROOT/host exists.
    /// </summary>
    public class WWW
    {
        public string error;
        public byte[] bytes = new byte[0];
        /// <summary>
        /// The answer is read in the constructor and isDone is true from the start, unlike Unity's
        /// WWW, which downloads in the background.
        /// </summary>
        public bool isDone = true;
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT");
            if (string.IsNullOrEmpty(root) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                error = "Cannot resolve destination host";
                return;
            }
            string folder = Path.Combine(root, uri.Host);
            string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
            if (path == "" && Directory.Exists(folder)) return;
            string file = Path.Combine(folder, path);
            if (path != "" && File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "Cannot connect to destination host";
        }

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>The scene is built by the host at the end of this frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.RequestScene(sceneName);
            // The operation carries no progress or isDone, unlike Unity's.
            return new AsyncOperation();
        }
    }
}
