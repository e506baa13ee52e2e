// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): plain C# that keeps state and calls the game's messages by name. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string _name;
        public string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object x, Object y) {
            bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return exists != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        static IEnumerable<Object> FindObjectsOfType(Type type) {
            if (type == typeof(GameObject)) return Engine.objects.Where(g => g.activeInHierarchy);
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        /// <summary>
        /// The rotation argument is ignored and only the position is applied; Unity sets both on
        /// the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            Object copy = Instantiate(original);
            ((copy as GameObject)?.transform ?? (copy as Component)?.transform).position = position;
            return copy;
        }
        static Object Instantiate(Object original) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, null, map);
            foreach (object copy in map.Values.ToList()) if (copy is Component c) RemapFields(c, map);
            clone.name = source.name + "(Clone)";
            if (clone.activeInHierarchy) clone.Activate();
            return original is GameObject ? clone : (Object)map[original];
        }
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
            var go = new GameObject(source.name, true);
            map[source] = go;
            go.tag = source.tag; go.layer = source.layer; go.activeSelf = source.activeSelf;
            foreach (Component c in source.components) {
                Component copy = c is Transform ? go.transform : (Component)c.CloneComponent();
                if (c is Transform t) { go.transform.localPosition = t.localPosition; go.transform.localScale = t.localScale; go.transform.eulerAngles = t.eulerAngles; }
                copy.gameObject = go; copy.awoken = false; copy.started = false; copy.destroyed = false;
                if (!(c is Transform)) go.components.Add(copy);
                map[c] = copy;
            }
            go.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
        static void RemapFields(Component c, Dictionary<object, object> map) {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(c);
                    // Only a field that holds a cloned object directly is remapped; references
                    // inside arrays or lists still point at the original. Unity remaps those as
                    // well.
                    if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                }
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        internal bool isAsset;
        public bool activeInHierarchy { get { return activeSelf && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register) {
            this.name = name;
            // Every object gets a RectTransform here, while in Unity ordinary GameObjects carry a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (register && !Engine.buildingAsset) Engine.objects.Add(this); else isAsset = true;
        }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>().Where(c => !((Component)(object)c).destroyed)
                .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }
        /// <summary>Every newly active component gets Awake, parents first, before any gets OnEnable.</summary>
        internal void Activate() {
            List<Component> all = ActiveComponents().ToList();
            foreach (Component c in all) if (!c.awoken && !c.destroyed) { c.awoken = true; c.Send("Awake"); }
            foreach (Component c in all) if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) c.Send("OnEnable");
        }
        IEnumerable<Component> ActiveComponents() {
            return components.ToList().Concat(transform.children.ToList().Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.ActiveComponents()));
        }
        internal void Deactivate() {
            foreach (Component c in components.ToList()) if (c is Behaviour b && b.enabled && b.awoken) b.Send("OnDisable");
            foreach (Transform child in transform.children.ToList()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        /// <summary>
        /// A name containing '/' is compared as one whole name here; Unity reads it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        /// <summary>
        /// When the object has no AudioSource, this adds one; Unity's property gives null instead.
        /// </summary>
        public AudioSource audio { get { return GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        /// <summary>
        /// MemberwiseClone copies every field, private non-serialized ones included, and shares
        /// list and array instances with the original. Unity's Instantiate copies only serialized
        /// fields and gives the copy its own lists.
        /// </summary>
        internal virtual object CloneComponent() { return MemberwiseClone(); }
        internal void Wake() {
            if (destroyed) return;
            if (!awoken) { awoken = true; Send("Awake"); }
            if (this is Behaviour b && b.enabled) Send("OnEnable");
        }
        internal void Send(string message, params object[] args) { Engine.Send(this, message, args); }
    }

    public class Behaviour : Component {
        bool _enabled = true;
        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) {
            MethodInfo m = Engine.FindMessage(GetType(), methodName, 0);
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, null));
            c.routine.method = methodName;
            return c;
        }
        public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName); }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, time = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// eulerAngles and rotation are stored separately and never update each other; in Unity
        /// both read and write the same orientation.
        /// </summary>
        public Vector3 eulerAngles { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 position {
            // World position is the parent's position plus the local offset, so a parent's
            // rotation and scale have no effect here, unlike Unity.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            _parent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!wasActive && gameObject.activeInHierarchy) gameObject.Activate();
            else if (wasActive && !gameObject.activeInHierarchy) gameObject.Deactivate();
        }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// Only the position is subtracted; Unity also undoes this transform's rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
        /// <summary>
        /// Adds to the local position without turning the offset by the object's rotation; Unity's
        /// default moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
    }

    public sealed class RectTransform : Transform {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// The rectangle always starts at 0,0 and takes sizeDelta as its size; in Unity the size
        /// also depends on the anchors and the corner on the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
