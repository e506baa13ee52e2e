// The host's part: registers the scenes and prefabs that the engine would hold, loads the menu scene,
// then runs commands, one a line, from the arguments or standard input:
//   frames N | call Type.Method [args] | key Name | get Type.member | scene
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using net.fendenor.mobile.evliya;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        Game.Start();
        IEnumerable<string> lines = args.Length > 0 ? args : ReadLines(Console.In);
        foreach (string line in lines) {
            if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Game.Run(line.Trim()); } catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
        }
        Game.Stop();
        return 0;
    }

    static IEnumerable<string> ReadLines(TextReader reader) {
        string line;
        while ((line = reader.ReadLine()) != null) yield return line;
    }
}

/// <summary>The host's start, stop and command loop, shared by the example and the tests.</summary>
public static class Game {
    static readonly Assembly gameAssembly = typeof(SharedContext).Assembly;

    public static void Start() {
        // Connection checks ping this machine, not the address the game names.
        InternetConnectionUtil.pingAddress = "127.0.0.1";
        Scenes.Register();
        UnityHost.LoadScene("MenuScene");
        UnityHost.Frames(2);
    }

    /// <summary>Lets the saves queued on the thread pool finish, as the running player would.</summary>
    public static void Stop() {
        do { Thread.Sleep(50); } while (ThreadPool.PendingWorkItemCount > 0);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            Console.WriteLine("data folder: " + Path.GetFileName(file) + " (" + new FileInfo(file).Length + " bytes)");
    }

    public static void Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0]) {
            case "frames":
                // An optional frame length in seconds plays a slower device.
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < count; i++) UnityHost.Step(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 1f / 60f);
                break;
            case "key": UnityHost.PressKey(Enum.Parse<KeyCode>(words[1])); UnityHost.Step(); break;
            case "scene":
                Console.WriteLine("scene " + UnityHost.loadedScene + ": " + string.Join(", ", UnityHost.rootObjects.Select(g => g.name)));
                break;
            case "call": Call(words[1], words.Skip(2).ToArray()); UnityHost.Step(); break;
            case "get": Console.WriteLine(words[1] + " = " + Format(Get(words[1]))); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static Type GameType(string name) {
        return gameAssembly.GetTypes().FirstOrDefault(t => t.Name == name)
            ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
            ?? throw new ArgumentException("no type " + name);
    }

    /// <summary>The live component of that type, else the SharedContext service of that type, else what the
    /// context binds to it (a signal), else the type's statics.</summary>
    static object Target(Type type) {
        object live = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        if (live != null) return live;
        foreach (FieldInfo f in typeof(SharedContext).GetFields(BindingFlags.Static | BindingFlags.Public))
            if (type.IsInstanceOfType(f.GetValue(null))) return f.GetValue(null);
        var context = strange.extensions.context.impl.Context.firstContext as strange.extensions.context.impl.MVCSContext;
        try { if (context != null && (type.IsInterface || !type.IsAbstract)) return context.injectionBinder.GetInstance(type, null); }
        catch (strange.extensions.injector.api.InjectionException) { }
        return type;
    }

    /// <summary>Type.Method, or ObjectName.Method for the component of that live object that has the method.</summary>
    static void Call(string target, string[] args) {
        string[] parts = target.Split('.');
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        Func<Type, MethodInfo> find = t => t.GetMethods(all).FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
        GameObject named = Named(parts[0]);
        object obj = named != null
            ? named.GetComponents<Component>().FirstOrDefault(c => find(c.GetType()) != null)
            : Target(GameType(parts[0]));
        if (obj == null) throw new ArgumentException("no component of " + parts[0] + " has " + parts[1]);
        Type type = obj as Type ?? obj.GetType();
        if (obj is Type) obj = null;
        MethodInfo m = find(type) ?? throw new ArgumentException("no method " + target + " with " + args.Length + " arguments");
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = m.Invoke(obj, values);
        if (m.ReturnType != typeof(void)) Console.WriteLine(target + " returned " + Format(result));
    }

    /// <summary>A number or word as such; for a component or GameObject, the name of a live object.</summary>
    static object Convert(string arg, Type type) {
        if (arg == "null" && !type.IsValueType) return null;
        if (type == typeof(GameObject)) return GameObject.Find(arg) ?? throw new ArgumentException("no object " + arg);
        if (typeof(Component).IsAssignableFrom(type))
            return (GameObject.Find(arg) ?? throw new ArgumentException("no object " + arg)).GetComponent(type);
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type);
    }

    /// <summary>A live object of that name, active or not.</summary>
    static GameObject Named(string name) {
        return UnityHost.allObjects.FirstOrDefault(g => g.name == name);
    }

    /// <summary>Type.member..., or ObjectName.member... on the object or the first of its components that has it.</summary>
    static object Get(string path) {
        string[] parts = path.Split('.');
        GameObject named = Named(parts[0]);
        object obj = named == null ? Target(GameType(parts[0]))
            : new object[] { named }.Concat(named.GetComponents<Component>()).FirstOrDefault(c => HasMember(c.GetType(), parts[1])) ?? named;
        foreach (string member in parts.Skip(1)) {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            Type t = obj as Type ?? obj.GetType();
            if (obj is Type) obj = null;
            PropertyInfo p = null; FieldInfo f = null; MethodInfo m = null;
            for (Type b = t; b != null && p == null && f == null && m == null; b = b.BaseType) {
                p = b.GetProperty(member, all | BindingFlags.DeclaredOnly);
                f = b.GetField(member, all | BindingFlags.DeclaredOnly);
                m = b.GetMethods(all | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == member && x.GetParameters().Length == 0);
            }
            obj = p != null ? p.GetValue(obj) : f != null ? f.GetValue(obj) : m != null ? m.Invoke(obj, null)
                : throw new ArgumentException("no member " + member + " on " + t.Name);
        }
        return obj;
    }

    static bool HasMember(Type t, string member) {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type b = t; b != null; b = b.BaseType)
            if (b.GetMember(member, all | BindingFlags.DeclaredOnly).Length > 0) return true;
        return false;
    }

    static string Format(object value) {
        if (value is string s) return s;
        if (value is System.Collections.IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        if (value is Achievement a) return "#" + a.ID + " " + a.description + (a.isTimed ? " (timed)" : "");
        if (value is BoosterBehaviour.ActiveBooster b) return b.type + " x" + b.count + (b.isEnabled ? " on" : "");
        return value == null ? "null" : value.ToString();
    }
}
