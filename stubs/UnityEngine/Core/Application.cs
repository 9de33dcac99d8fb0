// Stand-in for Unity (not the real engine): Application, PlayerPrefs, Screen, QualitySettings, Display, Cursor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else ./persistent-data; read on each use so each test can have its own.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent-data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool isQuitting { get; private set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Only sets isQuitting and nothing stops, unlike Unity's Quit, which closes the player.
        /// </summary>
        public static void Quit() => isQuitting = true;
        internal static void Reset()
        {
            isQuitting = false;
            OpenedUrls.Clear();
            targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        }
        /// <summary>
        /// The address is only recorded in OpenedUrls and logged, where Unity opens it in the
        /// system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in PlayerPrefs.txt as lines of a URL-escaped key and value split by a tab,
        /// and the whole file is read, or rewritten, on each call, rather than in Unity's
        /// per-platform storage.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return d;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) d[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
            }
            return d;
        }

        static void Write(Dictionary<string, string> d)
            => File.WriteAllLines(FilePath, d.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));

        public static void SetString(string key, string value) { var d = Read(); d[key] = value; Write(d); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static void DeleteKey(string key) { var d = Read(); if (d.Remove(key)) Write(d); }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen { get => fullScreenMode != FullScreenMode.Windowed; set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>
        /// The same three sizes whatever the display supports, unlike Unity, which lists the
        /// monitor's modes.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 }
        };

        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
        public static void SetResolution(int w, int h, bool full) => SetResolution(w, h, full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        /// <summary>
        /// Fixed at 1920 x 1080, unlike Unity, which reports the monitor's native size.
        /// </summary>
        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
