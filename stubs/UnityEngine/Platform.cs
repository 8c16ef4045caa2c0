// Stand-in for UnityEngine.Time / Input / Screen / SystemInfo / Application / Debug (Unity engine): the device and the log.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        English, French, German, Japanese, Korean, Portuguese, Russian, Spanish
    }

    public static class Time
    {
        private static Stopwatch _clock = Stopwatch.StartNew();
        private static double _last;

        // Real seconds since the previous frame, at most 0.1.
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance()
        {
            double now = _clock.Elapsed.TotalSeconds;
            // Unity's default cap is a third of a second; time adds up the capped steps, so a 2 s
            // stall moves it on by only 0.1 here.
            deltaTime = (float)Math.Min(now - _last, 0.1);
            _last = now;
            time += deltaTime;
        }

        internal static void Reset()
        {
            _clock = Stopwatch.StartNew();
            _last = 0;
            time = deltaTime = 0;
        }
    }

    public static class Input
    {
        // True during the frame after UnityHost.PressKey.
        public static bool GetKeyDown(KeyCode key) { return UnityHost.keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1080 by 1920 and dpi stays 480 here, where Unity reports the device's screen.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get { return 480f; } }

        /// <summary>
        /// The fullscreen argument is ignored here, while Unity applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(UnityHost.PersistentDataPath);
                return UnityHost.PersistentDataPath;
            }
        }

        public static string dataPath { get { return UnityHost.DataPath; } }
        public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsPath; } }
        public static string version { get { return UnityHost.Version; } }
        public static SystemLanguage systemLanguage { get { return UnityHost.Language; } }

        /// <summary>
        /// Follows only whether UnityHost.CdnUrl is set, not the device's network as in Unity.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return UnityHost.CdnUrl != null ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            UnityHost.OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            UnityHost.QuitRequested = true;
        }
    }

    // Every line goes to the console and to UnityHost.Log; warnings and errors carry a "Warning: " / "Error: " prefix.
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        private static void Write(string prefix, object message)
        {
            string line = prefix + message;
            lock (UnityHost.Log)
            {
                UnityHost.Log.Add(line);
            }
            Console.WriteLine(line);
        }
    }
}
