// Working replacement of the StrangeIoC injection members the game calls (binder, bindings, [Inject],
// [PostConstruct], [Deconstruct]), written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute {
    public object name { get; private set; }
    public Inject() { }
    public Inject(object n) { name = n; }
}
[AttributeUsage(AttributeTargets.Method)] public class PostConstruct : Attribute { }
[AttributeUsage(AttributeTargets.Method)] public class Deconstruct : Attribute { }

namespace strange.framework.api {
    public interface IBinder { void Unbind<T>(); }
}
namespace strange.framework.impl {
    /// <summary>
    /// These binder classes are empty in this stub, unlike StrangeIoC's Binder, which holds and
    /// resolves bindings, and its ImplicitBinder, which scans assemblies for implicit-binding
    /// attributes.
    /// </summary>
    public class Binder { }
}
namespace strange.extensions.implicitBind {
    public class ImplicitBinder { }
}

namespace strange.extensions.injector.api {
    public class InjectionException : Exception { public InjectionException(string message) : base(message) { } }

    public interface IInjectionBinding {
        IInjectionBinding To<T>();
        IInjectionBinding To(object o);
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToName(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding CrossContext();
    }
    public interface IInjectionBinder : strange.framework.api.IBinder {
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type type);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type type, object name);
        void Unbind(Type type, object name);
        T InjectInto<T>(T target);
    }
    public interface ICrossContextInjectionBinder : IInjectionBinder { }
}

namespace strange.extensions.injector.impl {
    using strange.extensions.injector.api;

    public class InjectionBinding : IInjectionBinding {
        internal Type key;
        internal object name;
        internal Type concrete;
        internal object value;
        internal bool isValue, isSingleton, isCrossContext;
        readonly InjectionBinder binder;
        internal InjectionBinding(InjectionBinder binder, Type key) { this.binder = binder; this.key = key; concrete = key; }

        public IInjectionBinding To<T>() { return To(typeof(T)); }
        public IInjectionBinding To(object o) {
            if (o is Type t) concrete = t; else { value = o; isValue = true; }
            return this;
        }
        public IInjectionBinding ToValue(object o) { value = o; isValue = true; return this; }
        public IInjectionBinding ToName(object o) { binder.Rename(this, o); return this; }
        public IInjectionBinding ToSingleton() { isSingleton = true; return this; }
        /// <summary>Every context that binds this type this way shares one instance.</summary>
        public IInjectionBinding CrossContext() { isCrossContext = true; return this; }
    }

    public class InjectionBinder : ICrossContextInjectionBinder {
        readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();
        readonly HashSet<object> injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
        /// <summary>Values handed to the next instances made, by type (a signal's payload for its commands).</summary>
        internal Dictionary<Type, object> payload;
        internal static readonly Dictionary<(Type, object), object> crossContext = new Dictionary<(Type, object), object>();

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }
        public IInjectionBinding Bind(Type type) {
            var b = new InjectionBinding(this, type);
            bindings[(type, null)] = b;
            return b;
        }
        internal void Rename(InjectionBinding b, object name) {
            if (bindings.TryGetValue((b.key, b.name), out InjectionBinding old) && old == b) bindings.Remove((b.key, b.name));
            b.name = name;
            bindings[(b.key, name)] = b;
        }
        public void Unbind<T>() { Unbind(typeof(T), null); }
        public void Unbind(Type type, object name) {
            if (bindings.TryGetValue((type, name), out InjectionBinding b)) {
                bindings.Remove((type, name));
                if (b.isValue && b.value != null) Deconstruct(b.value);
            }
        }
        public bool HasBinding(Type type, object name = null) { return bindings.ContainsKey((type, name)); }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }
        public object GetInstance(Type type, object name) {
            if (name == null && payload != null && payload.TryGetValue(type, out object p)) return p;
            if (!bindings.TryGetValue((type, name), out InjectionBinding b))
                throw new InjectionException("Binder cannot fulfill request for " + type.Name + (name == null ? "" : " named " + name));
            if (b.isValue) {
                if (b.value != null && injected.Add(b.value)) InjectInto(b.value);
                return b.value;
            }
            bool shared = b.isCrossContext && crossContext.ContainsKey((type, name));
            object instance = shared ? crossContext[(type, name)] : Create(b.concrete);
            if (b.isCrossContext) crossContext[(type, name)] = instance;
            if (b.isSingleton) { b.value = instance; b.isValue = true; injected.Add(instance); }
            InjectInto(instance);
            return instance;
        }
        static object Create(Type type) {
            if (type.IsSubclassOf(typeof(UnityEngine.Component)))
                return new UnityEngine.GameObject(type.Name).AddComponent(type);
            return Activator.CreateInstance(type, true);
        }

        public T InjectInto<T>(T target) {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (PropertyInfo prop in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    var attr = prop.GetCustomAttribute<Inject>();
                    if (attr == null) continue;
                    prop.SetValue(target, GetInstance(prop.PropertyType, attr.name));
                }
            foreach (MethodInfo m in Methods(target.GetType()).Where(m => m.GetCustomAttribute<PostConstruct>() != null))
                m.Invoke(target, null);
            return target;
        }
        static IEnumerable<MethodInfo> Methods(Type type) {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
        }
        internal static void Deconstruct(object target) {
            foreach (MethodInfo m in Methods(target.GetType()).Where(m => m.GetCustomAttribute<Deconstruct>() != null))
                m.Invoke(target, null);
        }
        internal void DeconstructAll() {
            foreach (InjectionBinding b in bindings.Values.ToList()) if (b.isValue && b.value != null) Deconstruct(b.value);
        }
    }
}
