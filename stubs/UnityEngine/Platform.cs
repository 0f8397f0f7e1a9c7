// Stand-in for the game engine's Time, Input, Screen, Application, SystemInfo and Debug. Settings are
// environment variables: GAME_LANGUAGE (a SystemLanguage name) and GAME_DATA_DIR (the data folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static float scaledTime;
        private static float frameDelta;

        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return frameDelta; }
        }

        public static float time
        {
            get { return scaledTime; }
        }

        internal static void Advance(float unscaledDelta)
        {
            frameDelta = unscaledDelta * timeScale;
            scaledTime += frameDelta;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        L = 108,
        R = 114,
        Delete = 127,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>Keys and the mouse as the host sets them; there are no touches.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static int touchCount
        {
            // Always zero in this stub, so code for touches never runs, while Unity reports the
            // fingers on the screen.
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException("index", "There are no touches");
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        internal static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                up.Add(key);
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Screen
    {
        public static int width
        {
            // A fixed portrait size, while Unity gives the size of the real screen or window.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// In this stub, platform, isEditor, version and internetReachability are fixed values,
        /// while Unity reads them from the running build and device.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                // A missing or unmatched setting gives English, while Unity takes the operating
                // system's language.
                return Enum.TryParse(setting, true, out language) ? language : SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Without GAME_DATA_DIR the path is a fixed folder under local application data,
                // unlike Unity's folder named after company and product. This stub also creates
                // the folder on each read.
                string path = string.IsNullOrEmpty(setting)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "car-game")
                    : setting;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                // The cache lies inside the data folder in this stub, while Unity keeps it in a
                // separate place.
                string path = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The host ends after the current frame.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>Writes to standard output as the lines happen.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        /// <summary>The exception and the frame it was thrown in.</summary>
        public static void LogException(Exception exception)
        {
            string trace = exception.StackTrace ?? string.Empty;
            int end = trace.IndexOf('\n');
            Write("Error: " + exception.GetType().Name + ": " + exception.Message + " " + (end < 0 ? trace : trace.Substring(0, end)).Trim());
        }

        private static void Write(string line)
        {
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }
    }
}
