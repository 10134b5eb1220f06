// Engine stand-in (plain stand-in): Debug (to standard output), Application, Screen, SystemInfo, Input (no touches),
// PlayerPrefs (kept in a file under Application.persistentDataPath), Random, Social (not signed in) and MissingComponentException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for engine classes so the code runs without the engine, with fixed device and
    /// platform values in place of real ones and log lines printed to standard output.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static readonly object s_Lock = new object();

        /// <summary>
        /// Always true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        private static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[warning] " : type == LogType.Exception ? "[exception] " : "[error] ";
                Console.WriteLine(prefix + text + (stack != null ? Environment.NewLine + stack : ""));
            }
            Application.RaiseLog(text, stack ?? "", type);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Russian = 30,
        Spanish = 34
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback s_LogCallback;

        /// <summary>A writable folder: CLIENT_DATA_PATH when set, else the temp folder's "client-data".</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CLIENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetTempPath(), "client-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed values here; Unity reports the platform, editor state and language of the running
        /// device.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Does nothing in this stub; Unity closes the running player.
        /// </summary>
        public static void Quit()
        {
        }

        /// <summary>
        /// Ignores the URL here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallback = handler;
        }

        [ThreadStatic]
        private static bool s_InCallback;

        /// <summary>Hands a log line to the registered callback, on the main thread only (as the engine does); a line
        /// logged by the callback itself is not handed back, an exception of the callback is printed, not thrown.</summary>
        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            LogCallback callback = s_LogCallback;
            if (callback == null || s_InCallback)
                return;
            if (Live.s_MainThread >= 0 && Live.s_MainThread != Environment.CurrentManagedThreadId)
                return;
            s_InCallback = true;
            try
            {
                callback(condition, stack, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("[exception in log callback] " + e);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here; Unity reports those of the real screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>No finger or mouse: no touches unless a test sets them, as a finger on the screen would.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touches.Length)
                throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        /// <summary>
        /// Returns 0 for any name here; Unity throws an ArgumentException for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    /// <summary>Key/value preferences kept in Application.persistentDataPath/playerprefs.txt (one "type key=value" a line, escaped).</summary>
    public static class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (s_Values != null && s_LoadedFrom == file)
                    return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = file;
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int sp = line.IndexOf(' ');
                        int eq = line.IndexOf('=');
                        if (sp < 0 || eq < sp)
                            continue;
                        string kind = line.Substring(0, sp);
                        string key = Unescape(line.Substring(sp + 1, eq - sp - 1));
                        string value = Unescape(line.Substring(eq + 1));
                        if (kind == "i")
                            s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        else if (kind == "f")
                            s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        else
                            s_Values[key] = value;
                    }
                }
                return s_Values;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the file on every change here; Unity keeps changes in memory until Save is called
        /// or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                Save();
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
                return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values.Remove(key);
                Save();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> pair in Values)
                {
                    string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                    string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    sb.Append(kind).Append(' ').Append(Escape(pair.Key)).Append('=').Append(Escape(value)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString());
            }
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static float value
        {
            get
            {
                lock (s_Random)
                    return (float)s_Random.NextDouble();
            }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            lock (s_Random)
                return s_Random.Next(min, max);
        }
    }

    public sealed class MissingComponentException : Exception
    {
        public MissingComponentException(string message) : base(message)
        {
        }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            /// <summary>
            /// Always false here; Unity reports whether the user has signed in to the platform's
            /// social service.
            /// </summary>
            public bool authenticated { get { return false; } }
        }

        private static readonly ILocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }
    }
}
