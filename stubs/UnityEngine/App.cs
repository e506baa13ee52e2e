// Stand-in for the Unity engine's application, time, input, logging and device APIs, and for the phone's
// Java side (AndroidJavaClass/AndroidJavaObject print each call and answer the type's default value).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum SystemLanguage { English, Turkish, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { None, Escape, Space, Return }

    public sealed class Application {
        /// <summary>The machine's network: reachable when an interface other than loopback is up.</summary>
        public static NetworkReachability internetReachability {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
        /// <summary>
        /// Always false in this stub; Unity's is true while the game runs inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Unity gives a per-app folder chosen by the platform; this stub uses GAME_DATA_DIR or a
        /// data folder under the working directory, and creates it on every read.
        /// </summary>
        public static string persistentDataPath {
            get {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.GetFullPath("data") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Settable and English by default in this stub; Unity's is read-only and reports the
        /// device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only logs the URL; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        /// <summary>
        /// Only sets quitRequested and logs; Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(() => Engine.LoadScene(name)); }
    }

    public sealed class Screen {
        /// <summary>
        /// Settable here and starting at 1280 by 720; Unity's width and height are read-only and
        /// report the actual screen.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; }

    public sealed class Time {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; internal set; }
    }

    public sealed class Input {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Always empty here; Unity lists the connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }
    }

    public sealed class Debug {
        /// <summary>
        /// Break only logs and DrawRay draws nothing; Unity pauses the editor and draws the ray in
        /// the scene view.
        /// </summary>
        public static void Break() { Log("Debug.Break"); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
    }

    public sealed class SystemInfo {
        /// <summary>
        /// Fixed as "host" here, unlike Unity, which reports the actual device model.
        /// </summary>
        public static string deviceModel { get { return "host"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    /// <summary>A real ping of the address: done once a reply has come back.</summary>
    public sealed class Ping {
        readonly System.Threading.Tasks.Task<System.Net.NetworkInformation.PingReply> reply;
        public Ping(string address) { reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000); }
        public bool isDone { get { return reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success; } }
        public int time { get { return isDone ? (int)reply.Result.RoundtripTime : -1; } }
    }

    /// <summary>
    /// Only logs; Unity vibrates the device.
    /// </summary>
    public sealed class Handheld { public static void Vibrate() { Debug.Log("Handheld.Vibrate"); } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// The min and max are dropped here; Unity's RangeAttribute keeps them in fields for the
    /// inspector.
    /// </summary>
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

    public struct jvalue { public object value; }

    public class AndroidJavaObject : IDisposable {
        static readonly List<AndroidJavaObject> raw = new List<AndroidJavaObject>();
        protected readonly string className;
        readonly object value;
        internal readonly SortedDictionary<string, string> map = new SortedDictionary<string, string>();
        public AndroidJavaObject(string className, params object[] args) {
            this.className = className;
            value = args != null && args.Length == 1 ? args[0] : null;
        }
        protected void Print(string method, object[] args) {
            Debug.Log("[java] " + className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is string s ? "\"" + s + "\"" : a + "")) + ")");
        }
        public void CallStatic(string methodName, params object[] args) { Print(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName) {
            Print(fieldName, null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }
        public IntPtr GetRawClass() { return GetRawObject(); }
        /// <summary>
        /// The handle here is the object's index plus one in a list that only grows, which FromRaw
        /// maps back, not a JNI reference as in Unity.
        /// </summary>
        public IntPtr GetRawObject() { raw.Add(this); return (IntPtr)raw.Count; }
        internal static AndroidJavaObject FromRaw(IntPtr p) { return raw[(int)p - 1]; }
        public override string ToString() {
            if (className == "java.util.HashMap") return "{" + string.Join(", ", map.Select(e => e.Key + "=" + e.Value)) + "}";
            return value != null ? value.ToString() : className;
        }
        /// <summary>
        /// Does nothing here; Unity's releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public static class AndroidJNIHelper {
        static readonly List<string> methods = new List<string>();
        public static jvalue[] CreateJNIArgArray(object[] args) { return Array.ConvertAll(args, a => new jvalue { value = a }); }
        /// <summary>
        /// Ignores the class and signature and numbers methods by name in call order; Unity looks
        /// the method up through JNI.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { methods.Add(methodName); return (IntPtr)methods.Count; }
        internal static string MethodName(IntPtr id) { return methods[(int)id - 1]; }
    }
    public static class AndroidJNI {
        /// <summary>Runs a java.util.Map's put on the map; other methods answer nothing.</summary>
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) {
            if (AndroidJNIHelper.MethodName(methodID) == "put")
                AndroidJavaObject.FromRaw(obj).map[args[0].value + ""] = args[1].value + "";
            return IntPtr.Zero;
        }
    }
}
