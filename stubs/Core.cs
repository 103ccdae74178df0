// Stand-in for Unity's Input, KeyCode, Time, Random, Application, Debug, Screen, QualitySettings and Cursor.
// Input answers what the host part has set; Time is advanced by the host's frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly List<(KeyCode key, bool down)> pending = new List<(KeyCode, bool)>();
        internal static readonly List<KeyCode> pressed = new List<KeyCode>(), releaseNext = new List<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var (k, d) in pending)
                if (d && held.Add(k)) down.Add(k);
                else if (!d && held.Remove(k)) up.Add(k);
            pending.Clear();
            releaseNext.AddRange(pressed); pressed.Clear();
        }
        internal static void EndFrame() { foreach (var k in releaseNext) pending.Add((k, false)); releaseNext.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); pressed.Clear(); releaseNext.Clear(); axes.Clear(); }
    }

    public static class Time
    {
        internal static double now, unscaledNow;
        internal static bool Reached(double t) => now + 1e-6 >= t;
        static float scale = 1;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        internal static void Advance(float step)
        {
            double ds = (double)(decimal)step;
            unscaledDeltaTime = step; deltaTime = step * scale;
            now += ds * scale; unscaledNow += ds;
        }
        internal static void Reset() { now = unscaledNow = 0; scale = 1; deltaTime = unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static string dataPathField;
        public static string dataPath
        {
            get
            {
                // Reading dataPath here creates the folder, and with no path set it uses Game_Data
                // under the current directory. Unity's getter only returns the player's data
                // folder.
                var p = dataPathField ?? Path.Combine(Directory.GetCurrentDirectory(), "Game_Data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Quit only sets Host.QuitRequested and the program goes on, while a built Unity player
        /// closes.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        internal static void Raise(string msg, string stack, LogType type) => logMessageReceived?.Invoke(msg, stack, type);
    }

    public static class Debug
    {
        static void Write(LogType type, string msg, string stack)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? msg : type + ": " + msg + (type == LogType.Exception ? "\n" + stack?.Split('\n')[0] : ""));
            Application.Raise(msg, stack ?? "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", null);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", null);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        /// <summary>
        /// Draws nothing; Unity draws the line in the Editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list of six sizes, each at 60 Hz, unlike Unity, which lists what the monitor
        /// supports.
        /// </summary>
        static readonly Resolution[] list = { R(800, 600), R(1024, 768), R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };
        public static Resolution[] resolutions => (Resolution[])list.Clone();
        public static Resolution currentResolution { get; private set; } = R(1920, 1080);
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            fullScreen = fullscreen;
            if (width > 0 && height > 0) currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : 60 };
        }
        internal static void Reset() { currentResolution = R(1920, 1080); fullScreen = true; }
    }

    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        internal static void Reset() { masterTextureLimit = 0; antiAliasing = 0; shadows = ShadowQuality.All; }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
