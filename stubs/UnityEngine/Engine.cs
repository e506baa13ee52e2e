// Stand-in for the Unity engine's player loop, coroutines, scenes and resources, plus the host API
// (UnityHost) through which the example plays the engine's part. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    internal static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static bool buildingAsset;
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Timer { public MonoBehaviour owner; public string method; public float time; }
        internal class Routine {
            public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor; public float resumeAt; public bool fixedWait; public string method;
        }

        internal static MethodInfo FindMessage(Type type, string name, int argc) {
            if (messages.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return messages[(type, name, argc)] = m;
        }
        internal static void Send(Component c, string message, params object[] args) {
            MethodInfo m = FindMessage(c.GetType(), message, args.Length);
            if (m == null) return;
            try { if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour owner) owner.StartCoroutine(routine); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        static IEnumerable<Behaviour> Live() {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>()
                .Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }
        static void Broadcast(string message) {
            foreach (Behaviour b in Live()) if (b.gameObject.activeInHierarchy && b.enabled && !b.destroyed) Send(b, message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            coroutines.Add(r);
            Advance(r);
            return new Coroutine { routine = r };
        }
        static void Advance(Routine r) {
            while (r.stack.Count > 0) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { coroutines.Remove(r); return; }
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); coroutines.Remove(r); return; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is Coroutine nested) { r.waitFor = nested.routine; return; }
                if (y is IEnumerator inner) { r.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) { r.resumeAt = Time.time + w.seconds; return; }
                if (y is WaitForFixedUpdate) { r.fixedWait = true; return; }
                if (y is AsyncOperation op) { r.waitFor = op; return; }
                return;
            }
            coroutines.Remove(r);
        }
        static void RunCoroutines(bool fixedStep) {
            foreach (Routine r in coroutines.ToList()) {
                if (!coroutines.Contains(r) || r.fixedWait != fixedStep) continue;
                if (r.waitFor is Routine other && coroutines.Contains(other)) continue;
                if (r.waitFor is AsyncOperation op && !op.isDone) continue;
                if (Time.time < r.resumeAt) continue;
                r.waitFor = null; r.resumeAt = 0; r.fixedWait = false;
                Advance(r);
            }
        }

        internal static float fixedAccumulator;
        internal static void Step(float dt) {
            Time.unscaledDeltaTime = dt;
            // Unity caps a frame's deltaTime at Time.maximumDeltaTime, which bounds the fixed
            // steps per frame; this stub has no cap, so Step(1f) with the 0.02 default runs the
            // fixed loop about fifty times.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedAccumulator += Time.deltaTime;
            StartNew();
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0) {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                RunCoroutines(true);
            }
            StartNew();
            Broadcast("Update");
            foreach (AsyncOperation op in AsyncOperation.pending.ToList()) op.Tick();
            RunCoroutines(false);
            foreach (Timer t in invokes.ToList())
                if (Time.time >= t.time && invokes.Remove(t) && t.owner) Send(t.owner, t.method);
            Broadcast("LateUpdate");
            Renderer.UpdateVisibility();
            FlushDestroys();
            Input.keysDown.Clear();
        }
        /// <summary>Start, before the first physics step and update of each new behaviour.</summary>
        static void StartNew() {
            foreach (Behaviour b in Live()) if (!b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
        }
        internal static void FlushDestroys() {
            while (pendingDestroy.Count > 0) {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }
        static void DestroyNow(Object o) {
            if (o.destroyed) return;
            if (o is GameObject go) {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) {
                    if (active && c is Behaviour b && b.enabled && b.awoken) Send(b, "OnDisable");
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                go.transform.SetParent(null, true);
                go.destroyed = true;
                objects.Remove(go);
                coroutines.RemoveAll(r => r.owner.gameObject == go);
            } else if (o is Component c) {
                // Destroying a single component sends only OnDestroy here; Unity first sends
                // OnDisable to an enabled behaviour on an active object.
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            } else o.destroyed = true;
        }

        // Scenes: the host registers a builder per scene name.
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string loadedScene;
        internal static void LoadScene(string name) {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) Object.Destroy(go);
            FlushDestroys();
            loadedScene = name;
            Debug.Log("Scene loaded: " + name);
            build();
        }

        // Resources: host-registered assets first, then the files under Resources/ in the output folder.
        internal static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();
        internal static string resourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static Object LoadResource(string path) {
            if (loadedAssets.TryGetValue(path, out Object cached)) return cached;
            Object asset = null;
            if (assets.TryGetValue(path, out Func<Object> build)) {
                asset = UnityHost.BuildAsset(build);
            } else {
                string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(resourcesRoot, path)))
                    ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(resourcesRoot, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                if (file == null) return null;
                switch (Path.GetExtension(file)) {
                    case ".txt": case ".json": case ".bytes": asset = new TextAsset(File.ReadAllText(file)); break;
                    // File contents are not read for these types: a .png gives a blank 1x1
                    // texture, a .wav an empty clip and a .ttf an empty font, and any other
                    // extension gives null, whereas Unity loads the asset's data.
                    case ".png": asset = new Texture2D(1, 1); break;
                    case ".wav": asset = new AudioClip(); break;
                    case ".ttf": asset = new Font(); break;
                    default: return null;
                }
            }
            if (asset != null) { if (asset.name == null) asset.name = Path.GetFileName(path); loadedAssets[path] = asset; }
            return asset;
        }
        internal static IEnumerable<string> ResourcePathsUnder(string folder) {
            // LoadAll sees only host-registered assets here, never the files under Resources that
            // Load finds, unlike Unity, whose LoadAll loads the assets stored in that folder.
            return assets.Keys.Where(k => k.StartsWith(folder + "/")).OrderBy(k => k);
        }
    }

    /// <summary>The host's API: what the Unity player would do, called by the example and the tests.</summary>
    public static class UnityHost {
        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static void RegisterAsset(string path, Func<Object> build) { Engine.assets[path] = build; Engine.loadedAssets.Remove(path); }
        /// <summary>An animation's event: after an Animator trigger or bool, or a clip played by name, the method
        /// of that name on the same object is called after the delay.</summary>
        public static void RegisterAnimationEvent(string triggerOrClip, string method, float delay) {
            if (!Animator.events.ContainsKey(triggerOrClip)) Animator.events[triggerOrClip] = new List<(string, float)>();
            Animator.events[triggerOrClip].Add((method, delay));
        }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        /// <summary>Builds an asset (a prefab an inspector field points at): it is not in the scene.</summary>
        public static T BuildAsset<T>(Func<T> build) {
            bool was = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try { return build(); } finally { Engine.buildingAsset = was; }
        }
        public static string loadedScene { get { return Engine.loadedScene; } }
        public static void Step(float dt = 1f / 60f) { Engine.Step(dt); }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(1f / 60f); }
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static IEnumerable<GameObject> rootObjects { get { return Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList(); } }
        public static IEnumerable<GameObject> allObjects { get { return Engine.objects.ToList(); } }
        /// <summary>Destroys every object and clears the engine's and the SDKs' state, as a fresh start of the
        /// player; what the device keeps (accounts, logins) stays.</summary>
        public static void Reset() {
            foreach (GameObject go in Engine.objects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
            Engine.FlushDestroys();
            Engine.objects.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.assets.Clear(); Engine.loadedAssets.Clear();
            Engine.scenes.Clear(); Engine.loadedScene = null; AsyncOperation.pending.Clear(); Animator.events.Clear();
            Time.time = 0; Time.timeScale = 1; Engine.fixedAccumulator = 0; Application.targetFrameRate = -1;
            Application.quitRequested = false; Application.systemLanguage = SystemLanguage.English;
            Facebook.FB.Restart(); GooglePlayGames.PlayGamesPlatform.Restart(); Unibiller.Restart(); ELANManager.pending.Clear();
        }
    }

    public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal Action complete;
        public bool isDone { get; private set; }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the fraction done.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        internal AsyncOperation(Action complete) { this.complete = complete; pending.Add(this); }
        /// <summary>
        /// The whole operation completes in one go during the first Step after it was made, in that
        /// Step's update phase, not in the background over several frames as in Unity.
        /// </summary>
        internal void Tick() { pending.Remove(this); complete?.Invoke(); isDone = true; }
    }
    public sealed class ResourceRequest : AsyncOperation {
        public Object asset { get; internal set; }
        internal ResourceRequest(string path) : base(null) { complete = () => asset = Resources.Load(path); }
    }

    public sealed class Resources {
        public static Object Load(string path) { return Engine.LoadResource(path); }
        public static T[] LoadAll<T>(string path) where T : Object {
            return Engine.ResourcePathsUnder(path).Select(Engine.LoadResource).OfType<T>().ToArray();
        }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(path); }
        /// <summary>
        /// Frees nothing here, and loadedAssets keeps every loaded asset; Unity unloads assets that
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null); }
    }
}
