// Stand-in for the Unity engine's rendering, audio, particles and animation: they keep their state only
// (sprite, colour, playing, bools and triggers). Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public sealed class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public sealed class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        float pixelsPerUnit = 100;
        /// <summary>
        /// The pivot is ignored: bounds are always centred on the origin, whereas Unity places them
        /// by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        }
    }
    public class Material : Object {
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; }
    }
    public sealed class Font : Object { }
    public class TextAsset : Object {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }
    public class ScriptableObject : Object { }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
        public bool isVisible { get; internal set; }
        internal virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        internal static void UpdateVisibility() {
            Camera cam = Camera.main;
            if (cam == null) return;
            float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = cam.transform.position;
            var view = new Bounds(c, new Vector3(w * 2, h * 2, 0));
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>().ToList()) {
                bool visible = r.enabled && view.Intersects(r.bounds);
                if (visible == r.isVisible) continue;
                r.isVisible = visible;
                foreach (Component comp in r.gameObject.components.ToList())
                    if (comp is Behaviour b && b.enabled) comp.Send(visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }
    public sealed class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        internal override Bounds bounds { get { return sprite == null ? base.bounds : new Bounds(transform.position, sprite.bounds.size); } }
    }
    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
    }

    public sealed class ParticleSystem : Component {
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; }
        public float startSpeed { get; set; }
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Clear() { particleCount = 0; }
        /// <summary>
        /// particleCount only grows until Clear; in Unity particles also disappear when their
        /// lifetime ends.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AnimationState { public float time { get; set; } }
    public sealed class Animation : Behaviour, IEnumerable {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing { get; private set; }
        public AnimationState this[string name] { get { if (!states.ContainsKey(name)) states[name] = new AnimationState(); return states[name]; } }
        /// <summary>
        /// Play returns true even for a clip name with no state; Unity returns false when the clip
        /// doesn't exist.
        /// </summary>
        public bool Play() { return Play(gameObject.name); }
        /// <summary>Plays a clip (the default clip is named after the object); its events are called back.</summary>
        public bool Play(string animation) { playing = animation; Animator.Fire(this, animation); return true; }
        public void Sample() { }
        public void Stop() { playing = null; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }
    public sealed class Animator : Behaviour {
        internal static readonly Dictionary<string, List<(string method, float delay)>> events = new Dictionary<string, List<(string, float)>>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was) Fire(this, name);
        }
        public void SetTrigger(string name) { Fire(this, name); }
        internal static void Fire(Component animated, string name) {
            if (!events.TryGetValue(name, out var list)) return;
            foreach ((string method, float delay) in list)
                foreach (Component c in animated.gameObject.components.ToList())
                    if (c is MonoBehaviour m && Engine.FindMessage(c.GetType(), method, 0) != null) m.Invoke(method, delay);
        }
    }

    public sealed class AudioClip : Object { }
    public sealed class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
    public sealed class AudioListener : Behaviour { public static bool pause { get; set; } }
}
