// Working replacement of the StrangeIoC contexts, signals, commands and views that the game calls,
// written from the game's callers: signals dispatch to listeners and to their bound commands, views
// register with their context and are injected.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace strange.extensions.context.api {
    public interface IContext : strange.framework.api.IBinder {
        object GetContextView();
        void AddView(object view);
        void RemoveView(object view);
    }
    public interface IContextView { IContext context { get; set; } }
}

namespace strange.extensions.context.impl {
    public class Context : IContext {
        static readonly List<Context> live = new List<Context>();
        public static IContext firstContext;
        public object contextView;

        public Context() { }
        public Context(object view) : this(view, true) { }
        public Context(object view, bool autoStartup) {
            live.Add(this);
            if (firstContext == null) firstContext = this;
            contextView = (view as Component)?.gameObject ?? view;
            if (view is IContextView cv) cv.context = this;
            if (autoStartup) Start();
        }
        public virtual void Start() {
            addCoreComponents();
            mapBindings();
            postBindings();
            Launch();
        }
        protected virtual void addCoreComponents() { }
        protected virtual void mapBindings() { }
        protected virtual void postBindings() { }
        public virtual void Launch() { }
        public object GetContextView() { return contextView; }
        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }
        public virtual void Unbind<T>() { }
        public virtual void OnRemove() {
            live.Remove(this);
            if (firstContext == this) firstContext = live.FirstOrDefault();
        }
        /// <summary>Forgets every context, as a fresh start of the player does.</summary>
        public static void ResetAll() { live.Clear(); firstContext = null; InjectionBinder.crossContext.Clear(); }
    }

    public class CrossContext : Context {
        public ICrossContextInjectionBinder injectionBinder { get; set; }
        public CrossContext() { }
        public CrossContext(object view) : base(view) { }
        public CrossContext(object view, bool autoStartup) : base(view, autoStartup) { }
        protected override void addCoreComponents() {
            var binder = new InjectionBinder();
            injectionBinder = binder;
            binder.Bind<IInjectionBinder>().ToValue(binder);
            binder.Bind<ICrossContextInjectionBinder>().ToValue(binder);
        }
        public override void OnRemove() { ((InjectionBinder)injectionBinder).DeconstructAll(); base.OnRemove(); }
        public override void Unbind<T>() { injectionBinder.Unbind<T>(); }
    }

    /// <summary>
    /// No Launch override here, so unlike StrangeIoC's MVCSContext nothing dispatches
    /// ContextEvent.START; a subclass must start itself.
    /// </summary>
    public class MVCSContext : CrossContext {
        public SignalCommandBinder commandBinder { get; private set; }
        public MVCSContext() { }
        public MVCSContext(MonoBehaviour view) : base(view) { }
        public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }
        protected override void addCoreComponents() {
            base.addCoreComponents();
            commandBinder = new SignalCommandBinder((InjectionBinder)injectionBinder);
        }
        public override void AddView(object view) {
            if (view is strange.extensions.mediation.impl.View v) {
                // Only injects the view and flags it; StrangeIoC's MVCSContext hands views to its
                // mediation binder, so here no mediator is ever created.
                injectionBinder.InjectInto(v);
                v.registeredWithContext = true;
            }
        }
    }

    public class ContextView : MonoBehaviour, IContextView {
        public IContext context { get; set; }
        protected virtual void OnDestroy() { (context as Context)?.OnRemove(); }
    }
}

namespace strange.extensions.command.api {
    public interface ICommand { void Execute(); }
}

namespace strange.extensions.command.impl {
    using strange.extensions.command.api;

    public class Command : ICommand {
        [Inject] public IInjectionBinder injectionBinder { get; set; }
        public bool retain { get; private set; }
        public virtual void Execute() { }
        public virtual void Retain() { retain = true; }
        public virtual void Release() { retain = false; }
    }

    public class SignalCommandBinding {
        internal readonly List<Type> commands = new List<Type>();
        public SignalCommandBinding To<T>() where T : Command { commands.Add(typeof(T)); return this; }
    }

    /// <summary>Binds a signal to commands, in order; each dispatch makes, injects and executes new commands.</summary>
    public class SignalCommandBinder {
        readonly InjectionBinder injectionBinder;
        readonly Dictionary<Type, SignalCommandBinding> bindings = new Dictionary<Type, SignalCommandBinding>();
        public SignalCommandBinder(InjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public SignalCommandBinding Bind<T>() where T : BaseSignal {
            if (!bindings.TryGetValue(typeof(T), out SignalCommandBinding binding)) {
                bindings[typeof(T)] = binding = new SignalCommandBinding();
                if (!injectionBinder.HasBinding(typeof(T))) injectionBinder.Bind<T>().ToSingleton();
                T signal = injectionBinder.GetInstance<T>();
                signal.commandListener += args => Run(binding, signal, args);
            }
            return binding;
        }
        void Run(SignalCommandBinding binding, BaseSignal signal, object[] args) {
            Type[] types = signal.GetTypes();
            var payload = new Dictionary<Type, object>();
            // Arguments are keyed by type, so with two of one type the later silently wins, where
            // StrangeIoC's SignalCommandBinder throws; Dispatch(3, 5) on a Signal<int, int>
            // injects 5 into any int.
            for (int i = 0; i < args.Length; i++) payload[types[i]] = args[i];
            foreach (Type type in binding.commands) {
                var command = (Command)Activator.CreateInstance(type, true);
                injectionBinder.payload = payload;
                try { injectionBinder.InjectInto(command); } finally { injectionBinder.payload = null; }
                // Each command finishes Execute before the next starts; Retain and Release only
                // set a flag, while in a StrangeIoC sequence a retained command holds back the
                // next until Release.
                command.Execute();
            }
        }
    }
}

namespace strange.extensions.signal.impl {
    public class BaseSignal {
        internal event Action<object[]> commandListener;
        protected void DispatchToCommands(params object[] args) { commandListener?.Invoke(args); }
        public virtual Type[] GetTypes() { return new Type[0]; }
    }
    public class Signal : BaseSignal {
        event Action listeners;
        public void AddListener(Action callback) { listeners += callback; }
        public void RemoveListener(Action callback) { listeners -= callback; }
        public void Dispatch() { listeners?.Invoke(); DispatchToCommands(); }
    }
    public class Signal<T> : BaseSignal {
        event Action<T> listeners;
        public void AddListener(Action<T> callback) { listeners += callback; }
        public void RemoveListener(Action<T> callback) { listeners -= callback; }
        public void Dispatch(T type1) { listeners?.Invoke(type1); DispatchToCommands(type1); }
        public override Type[] GetTypes() { return new[] { typeof(T) }; }
    }
    public class Signal<T, U> : BaseSignal {
        event Action<T, U> listeners;
        public void AddListener(Action<T, U> callback) { listeners += callback; }
        public void RemoveListener(Action<T, U> callback) { listeners -= callback; }
        public void Dispatch(T type1, U type2) { listeners?.Invoke(type1, type2); DispatchToCommands(type1, type2); }
        public override Type[] GetTypes() { return new[] { typeof(T), typeof(U) }; }
    }
    public class Signal<T, U, V> : BaseSignal {
        event Action<T, U, V> listeners;
        public void AddListener(Action<T, U, V> callback) { listeners += callback; }
        public void RemoveListener(Action<T, U, V> callback) { listeners -= callback; }
        public void Dispatch(T type1, U type2, V type3) { listeners?.Invoke(type1, type2, type3); DispatchToCommands(type1, type2, type3); }
        public override Type[] GetTypes() { return new[] { typeof(T), typeof(U), typeof(V) }; }
    }
}

namespace strange.extensions.mediation.impl {
    using strange.extensions.context.impl;

    public class View : MonoBehaviour {
        public bool registeredWithContext { get; internal set; }
        /// <summary>Awake registers with the context above; a view with none above waits for Start, which
        /// falls back to the first context.</summary>
        protected virtual void Awake() { if (!registeredWithContext) ContextOf(false)?.AddView(this); }
        protected virtual void Start() { if (!registeredWithContext) ContextOf(true)?.AddView(this); }
        protected virtual void OnDestroy() { ContextOf(true)?.RemoveView(this); }
        IContext ContextOf(bool finalTry) {
            for (Transform t = transform; t != null; t = t.parent) {
                ContextView cv = t.gameObject.GetComponent<ContextView>();
                if (cv != null && cv.context != null) return cv.context;
            }
            // With no context found and firstContext null this gives null and the view stays
            // uninjected; StrangeIoC's View throws a MediationException there.
            return finalTry ? Context.firstContext : null;
        }
    }
}
