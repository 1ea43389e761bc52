// Stand-in for the Unity engine's player loop, physics triggers, cloning and the static services
// (Time, Input, Screen, Application, Resources, PlayerPrefs, Debug, Social), written for this
// project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine;

public static class Engine {
    public static bool quitRequested;

    internal static readonly List<Object> all = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<(Object obj, double due)> destroys = new();
    internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new();
    internal static readonly HashSet<KeyCode> keys = new();
    internal static double now;
    internal static long frame;
    internal const double Eps = 1e-6;
    static HashSet<(Collider, Collider)> touching = new();
    static bool compact;

    /// <summary>
    /// Only these seven messages are ever sent; Unity also calls OnEnable, OnDisable, FixedUpdate,
    /// OnTriggerStay, OnTriggerExit, OnCollisionEnter and more, none of which run here.
    /// </summary>
    internal enum Msg { Awake, Start, Update, LateUpdate, OnDestroy, OnApplicationQuit, OnTriggerEnter }
    static readonly Dictionary<Type, MethodInfo[]> messages = new();
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Run(float seconds) {
        int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
        for (int i = 0; i < frames; i++) Step();
    }

    public static void Step() {
        frame++;
        now = frame * 0.02;
        List<MonoBehaviour> behaviours = Behaviours();
        foreach (MonoBehaviour b in behaviours.FindAll(b => !b.awoken && Active(b))) {
            if (!b.awoken && Active(b)) {
                b.awoken = true;
                Send(b, Msg.Awake);
            }
        }
        foreach (MonoBehaviour b in behaviours) {
            if (b.awoken && !b.started && b.enabled && Active(b)) {
                b.started = true;
                Send(b, Msg.Start);
            }
        }
        Physics();
        Update(Msg.Update);
        foreach (Coroutine co in coroutines.ToArray()) {
            if (co.done) continue;
            if (co.owner.destroyed) co.done = true;
            else if (Ready(co)) Advance(co);
        }
        coroutines.RemoveAll(co => co.done);
        var dueInvokes = invokes.FindAll(i => now + Eps >= i.due);
        invokes.RemoveAll(i => now + Eps >= i.due);
        foreach (var i in dueInvokes) {
            if (!i.owner.destroyed) Call(Method(i.owner.GetType(), i.method, Type.EmptyTypes), i.owner);
        }
        Update(Msg.LateUpdate);
        for (int pass = 0; pass < 100; pass++) {
            var due = destroys.FindAll(d => now + Eps >= d.due);
            if (due.Count == 0) break;
            destroys.RemoveAll(d => now + Eps >= d.due);
            foreach (var d in due) DestroyNow(d.obj);
        }
        if (compact) all.RemoveAll(o => o.destroyed);
        compact = false;
        keys.Clear();
    }

    public static void PressKey(KeyCode key) => keys.Add(key);

    public static void Reset() {
        foreach (Object o in all.ToArray()) {
            if (o is GameObject g && !g.isAsset && g.transform.parentT == null) DestroyNow(g);
        }
        foreach (Object o in all) o.destroyed = true;
        all.Clear();
        coroutines.Clear();
        destroys.Clear();
        invokes.Clear();
        touching.Clear();
        keys.Clear();
        Resources.assets.Clear();
        Shader.cache.Clear();
        PlayerPrefs.DeleteAll();
        quitRequested = false;
        frame = 0;
        now = 0;
        Social.Active = null;
        Application.systemLanguage = Application.MachineLanguage();
        SystemInfo.systemMemorySize = SystemInfo.MachineMemory();
    }

    static List<MonoBehaviour> Behaviours() {
        var list = new List<MonoBehaviour>();
        foreach (Object o in all) {
            if (o is MonoBehaviour b && !b.destroyed && b.go != null && !b.go.isAsset) list.Add(b);
        }
        return list;
    }

    static bool Active(Component c) => !c.destroyed && c.go.activeInHierarchy && !c.go.isAsset;

    static void Update(Msg msg) {
        foreach (MonoBehaviour b in Behaviours()) {
            if (b.started && b.enabled && Active(b)) Send(b, msg);
        }
    }

    static MethodInfo Method(Type type, string name, Type[] args) {
        for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
            MethodInfo m = t.GetMethod(name, Declared, null, args, null);
            if (m != null) return m;
        }
        return null;
    }

    static void Call(MethodInfo m, object target, params object[] args) {
        m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Send(MonoBehaviour b, Msg msg, params object[] args) {
        Type type = b.GetType();
        if (!messages.TryGetValue(type, out MethodInfo[] methods)) {
            methods = new MethodInfo[7];
            for (int i = 0; i < methods.Length; i++) {
                Type[] parameters = (Msg)i == Msg.OnTriggerEnter ? new[] { typeof(Collider) } : Type.EmptyTypes;
                methods[i] = Method(type, ((Msg)i).ToString(), parameters);
            }
            messages[type] = methods;
        }
        Call(methods[(int)msg], b, args);
    }

    // Runs a coroutine up to its next yield and records what it waits for.
    internal static void Advance(Coroutine co) {
        co.resumeAt = -1;
        if (!co.routine.MoveNext()) {
            co.done = true;
            return;
        }
        co.yieldFrame = frame;
        if (co.routine.Current is WaitForSeconds w) co.resumeAt = now + w.seconds;
    }

    static bool Ready(Coroutine co) {
        return frame > co.yieldFrame && (co.resumeAt < 0 || now + Eps >= co.resumeAt);
    }

    internal static void DestroyNow(Object o) {
        if (o.destroyed || o is Transform) return;
        compact = true;
        if (o is GameObject g) {
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
            foreach (Component c in g.comps.ToArray()) {
                if (c is MonoBehaviour b && b.awoken) Send(b, Msg.OnDestroy);
                c.destroyed = true;
            }
            g.transform.parentT?.children.Remove(g.transform);
            g.destroyed = true;
        } else if (o is Component c) {
            if (c is MonoBehaviour b && b.awoken) Send(b, Msg.OnDestroy);
            c.destroyed = true;
            c.go.comps.Remove(c);
        } else {
            o.destroyed = true;
        }
    }

    // Trigger enter for collider pairs that overlap now but did not in the previous step.
    static void Physics() {
        var cs = new List<Collider>();
        List<Vector3> lo = new List<Vector3>(), hi = new List<Vector3>();
        foreach (Object o in all) {
            if (o is Collider c && c.enabled && Active(c)) {
                Vector3 center = c.transform.TransformPoint(c.localCenter);
                Vector3 s = c.transform.lossyScale, h = c.halfSize;
                Vector3 half = new Vector3(h.x * Math.Abs(s.x), h.y * Math.Abs(s.y), h.z * Math.Abs(s.z));
                cs.Add(c);
                lo.Add(center - half);
                hi.Add(center + half);
            }
        }
        int[] order = new int[cs.Count];
        for (int i = 0; i < order.Length; i++) order[i] = i;
        Array.Sort(order, (a, b) => lo[a].x.CompareTo(lo[b].x));
        var touchingNow = new HashSet<(Collider, Collider)>();
        var enters = new List<(int, int)>();
        for (int a = 0; a < order.Length; a++) {
            int i = order[a];
            for (int b = a + 1; b < order.Length && lo[order[b]].x < hi[i].x; b++) {
                int j = order[b];
                // Any two overlapping enabled colliders on different objects raise OnTriggerEnter
                // here; Unity needs one of them to be a trigger and a Rigidbody in the pair.
                if (cs[i].go == cs[j].go || lo[i].x >= hi[j].x || lo[i].y >= hi[j].y || lo[j].y >= hi[i].y
                    || lo[i].z >= hi[j].z || lo[j].z >= hi[i].z) continue;
                var pair = i < j ? (i, j) : (j, i);
                var key = (cs[pair.Item1], cs[pair.Item2]);
                touchingNow.Add(key);
                if (!touching.Contains(key)) enters.Add(pair);
            }
        }
        touching = touchingNow;
        enters.Sort();
        foreach (var (i, j) in enters) {
            Trigger(cs[i], cs[j]);
            Trigger(cs[j], cs[i]);
        }
    }

    static void Trigger(Collider self, Collider other) {
        foreach (Component c in self.go.comps.ToArray()) {
            if (c is MonoBehaviour b && !b.destroyed && self.go.activeInHierarchy) Send(b, Msg.OnTriggerEnter, other);
        }
    }

    // Instantiate: copies the original's object (with its children) and remaps references into it.
    internal static Object Clone(Object original) {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = original as GameObject ?? (original as Component)?.go;
        if (source == null) throw new NotSupportedException("Only game objects and components can be instantiated here.");
        var map = new Dictionary<Object, Object>();
        GameObject root = CopyTree(source, null, map);
        foreach (var pair in map) {
            if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
        }
        root.name = source.name + "(Clone)";
        return original is Component ? map[original] : root;
    }

    static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
        Transform st = source.transform;
        var g = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        g.tag = source.tag;
        g.activeSelfFlag = source.activeSelfFlag;
        Transform t = g.transform;
        t.localPosition = st.localPosition;
        t.localRotation = st.localRotation;
        t.localScale = st.localScale;
        if (parent != null) {
            t.parentT = parent;
            parent.children.Add(t);
        }
        map[source] = g;
        map[st] = t;
        foreach (Component c in source.comps) {
            if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
        }
        foreach (Transform child in st.children) CopyTree(child.go, t, map);
        return g;
    }

    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
        for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
            foreach (FieldInfo f in t.GetFields(Declared)) {
                // Copies each field without NonSerialized, private ones included; Unity's
                // Instantiate copies only serialized fields, so there a private field without
                // SerializeField keeps its initial value.
                if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }
    }

    static object CopyValue(object value, Dictionary<Object, Object> map) {
        switch (value) {
            case Object o:
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            case Array a when a.Rank == 1:
                Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                return array;
            case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in l) list.Add(CopyValue(item, map));
                return list;
            // Unity's clone keeps the persistent (inspector) listeners of a UnityEvent; here the
            // copy has none.
            case UnityEventBase _:
                return Activator.CreateInstance(value.GetType(), true); // runtime listeners are not cloned
        }
        // Other reference values stay shared with the original, whereas Unity gives the clone its
        // own copy of serializable class fields.
        return value;
    }
}

public static class Time {
    /// <summary>
    /// Fixed at 0.02 s for every Engine.Step, while Unity's deltaTime is the measured frame time.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time => (float)Engine.now;
}

public static class Screen {
    public static int width => 1080;
    public static int height => 1920;
}

public enum KeyCode {
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
}

public static class Input {
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

/// <summary>
/// The numeric values differ from Unity's SystemLanguage, which lists more languages and starts
/// with Afrikaans at 0.
/// </summary>
public enum SystemLanguage {
    Chinese, Dutch, English, French, German, Indonesian, Italian, Japanese, Korean, Polish, Portuguese,
    Russian, Spanish, Turkish, Ukrainian, Unknown
}

public static class Application {
    /// <summary>
    /// Settable here and refreshed from the machine's UI culture by Engine.Reset; Unity's
    /// systemLanguage is read-only.
    /// </summary>
    public static SystemLanguage systemLanguage { get; set; } = MachineLanguage();

    // The first word of the UI culture's English name, e.g. "English (United States)".
    internal static SystemLanguage MachineLanguage() {
        string language = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
        return Enum.TryParse(language, out SystemLanguage result) ? result : SystemLanguage.Unknown;
    }

    /// <summary>
    /// Only sends OnApplicationQuit and sets Engine.quitRequested, once; Unity closes the player
    /// instead.
    /// </summary>
    public static void Quit() {
        if (Engine.quitRequested) return;
        foreach (Object o in Engine.all.ToArray()) {
            if (o is MonoBehaviour b && b.awoken && !b.destroyed && !b.go.isAsset) Engine.Send(b, Engine.Msg.OnApplicationQuit);
        }
        Engine.quitRequested = true;
    }
}

public static class SystemInfo {
    /// <summary>
    /// Settable here and taken from the GC's available memory in megabytes; Unity's
    /// systemMemorySize is read-only.
    /// </summary>
    public static int systemMemorySize { get; set; } = MachineMemory();

    internal static int MachineMemory() => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs {
    /// <summary>
    /// Kept in memory only: Save does nothing and values vanish when the process ends or
    /// Engine.Reset runs, unlike Unity, which writes them to disk.
    /// </summary>
    static readonly Dictionary<string, object> prefs = new();

    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
    public static void Save() { }
}

public static class Resources {
    internal static readonly List<(string path, Object asset)> assets = new();

    // Stand-in for the Resources folder: the host registers its prefabs and clips under a path.
    public static void Register(string path, Object asset) {
        assets.RemoveAll(a => a.path == path);
        assets.Add((path, asset));
        if (asset is GameObject g) g.registered = true;
    }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    static Object Load(string path, Type type) {
        foreach (var a in assets) {
            if (a.path == path && !a.asset.destroyed) return type.IsInstanceOfType(a.asset) ? a.asset : null;
        }
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        if (!type.IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
        return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
    }

    public static T[] LoadAll<T>(string path) where T : Object {
        string folder = path.TrimEnd('/');
        var found = new List<T>();
        foreach (var a in assets) {
            bool inside = folder.Length == 0 || a.path == folder || a.path.StartsWith(folder + "/");
            if (inside && a.asset is T t && !a.asset.destroyed) found.Add(t);
        }
        return found.ToArray();
    }

    public static Object[] FindObjectsOfTypeAll(Type type) {
        List<Object> found = Engine.all.FindAll(o => !o.destroyed && type.IsInstanceOfType(o));
        Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
        for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
        return (Object[])result;
    }

    /// <summary>
    /// Does nothing and returns void; Unity's version unloads assets and returns an AsyncOperation.
    /// </summary>
    public static void UnloadUnusedAssets() { }
}

public static class Social {
    /// <summary>
    /// Null until a platform activates or after Engine.Reset, so localUser and ReportScore then
    /// throw; Unity falls back to its default platform.
    /// </summary>
    public static ISocialPlatform Active { get; set; }
    public static ILocalUser localUser => Active.localUser;

    public static void ReportScore(long score, string board, Action<bool> callback) {
        Active.ReportScore(score, board, callback);
    }
}
