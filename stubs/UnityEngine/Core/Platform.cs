// Stand-in for Unity's platform classes (Input, Application, Screen, QualitySettings, Handheld,
// Debug, Gizmos) and the inspector attributes: part of the UnityEngine stand-in assembly,
// written for this project; not Unity's code. Input is fed by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 = 323, Mouse1, Mouse2 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static Vector3 mouse;

        /// <summary>
        /// An axis name that was never set gives 0 here, and GetButton below gives false for an
        /// unknown button; Unity throws an ArgumentException for a name not set up in the Input
        /// Manager.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        /// <summary>
        /// Gives only the sign of GetAxis, so 0.4 gives 1; Unity returns the unsmoothed value,
        /// which for a joystick can lie between -1 and 1.
        /// </summary>
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0 ? 1 : v < 0 ? -1 : 0; }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return keys.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return keysDown.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return keysUp.Contains(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        internal static void EndFrame() { buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear(); keysUp.Clear(); }
        internal static void Reset() { axes.Clear(); buttons.Clear(); keys.Clear(); touchList.Clear(); mouse = Vector3.zero; EndFrame(); }
    }

    public enum RuntimePlatform { WindowsEditor = 7, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        internal static string persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin");
        internal static bool quitRequested;
        public static string persistentDataPath { get { Directory.CreateDirectory(persistentPath); return persistentPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// Always LinuxPlayer here, whatever the host runs on; Unity reports the platform the game
        /// is running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Quit only sets a flag and logs, and OpenURL only logs; Unity closes the player and opens
        /// the link in the system browser.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        internal static int w = 1280, h = 720;
        internal static float dpiValue = 320;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static float dpi { get { return dpiValue; } }
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }
        public static Resolution[] resolutions
        {
            // A fixed list of three modes, each at 60 Hz, and currentResolution above always
            // reports 60 Hz; Unity lists the modes the display supports, and SetResolution below
            // ignores preferredRefreshRate.
            get { return new[] { new Resolution { width = 800, height = 480, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; }
        }
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }

    public static class QualitySettings
    {
        internal static int level = 2;
        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
    }

    public static class Handheld
    {
        internal static int vibrations;
        /// <summary>
        /// Only counts calls; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { vibrations++; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        // The host and the tests may listen to what the game logs.
        internal static event Action<LogType, string> Logged;
        static void Write(LogType type, string text) { Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text); Logged?.Invoke(type, text); }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
        /// <summary>
        /// The context object is dropped; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString()); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString()); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // Gizmos draw nothing here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }
}

namespace UnityEngine.SocialPlatforms
{
    // src has only a using of this namespace; the interface keeps the namespace in the assembly.
    public interface ISocialPlatform { }
}
