// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// coroutines, attributes), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object {
    string objectName = "";
    internal bool destroyed;

    public Object() {
        Engine.all.Add(this);
    }

    public virtual string name {
        get => objectName;
        set => objectName = value;
    }

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) {
        bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        Object clone = Engine.Clone(original);
        Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
        t.position = position;
        t.rotation = rotation;
        return clone;
    }

    public static void Destroy(Object obj) => Destroy(obj, 0f);

    public static void Destroy(Object obj, float t) {
        if (obj != null) Engine.destroys.Add((obj, Engine.now + t));
    }

    public static T FindObjectOfType<T>() where T : Object {
        T[] found = FindObjectsOfType<T>();
        return found.Length > 0 ? found[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
        var found = new List<T>();
        foreach (Object o in Engine.all) {
            GameObject g = o as GameObject ?? (o as Component)?.go;
            if (o is T t && !o.destroyed && g != null && g.activeInHierarchy && !g.isAsset) found.Add(t);
        }
        return found.ToArray();
    }
}

public sealed class GameObject : Object {
    internal readonly List<Component> comps = new();
    internal bool activeSelfFlag = true, registered;

    public GameObject(string name, params Type[] components) {
        this.name = name;
        bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
        transform = (Transform)AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
        foreach (Type type in components) {
            if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }
    }

    public Transform transform { get; private set; }
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => activeSelfFlag;
    // Registered in Resources, or under an object that is.
    internal bool isAsset => registered || (transform.parentT != null && transform.parentT.go.isAsset);

    public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

    public void SetActive(bool value) => activeSelfFlag = value;

    public static GameObject Find(string name) {
        foreach (Object o in Engine.all) {
            if (o is GameObject g && g.name == name && g.activeInHierarchy && !g.isAsset) return g;
        }
        return null;
    }

    /// <summary>
    /// Awake waits for the next Engine.Step here, whereas Unity calls Awake inside AddComponent and
    /// Instantiate when the object is active.
    /// </summary>
    public Component AddComponent(Type type) {
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        comps.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component GetComponent(Type type) {
        foreach (Component c in comps) {
            if (type.IsInstanceOfType(c)) return c;
        }
        return null;
    }

    public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default(T);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
        var found = new List<T>();
        Collect(transform, found, includeInactive);
        return found.ToArray();
    }

    static void Collect<T>(Transform t, List<T> found, bool includeInactive) {
        if (!includeInactive && !t.go.activeInHierarchy) return;
        foreach (Component c in t.go.comps) {
            if (c is T x) found.Add(x);
        }
        foreach (Transform child in t.children) Collect(child, found, includeInactive);
    }
}

public class Component : Object {
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public string tag { get => go.tag; set => go.tag = value; }

    public override string name {
        get => go != null ? go.name : base.name;
        set { if (go != null) go.name = value; else base.name = value; }
    }

    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component {
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour {
    [NonSerialized] internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine) {
        Coroutine co = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(co);
        Engine.Advance(co);
        return co;
    }

    public void StopCoroutine(IEnumerator routine) {
        foreach (Coroutine co in Engine.coroutines) {
            if (ReferenceEquals(co.owner, this) && co.routine == routine) co.done = true;
        }
    }

    public void Invoke(string methodName, float time) {
        Engine.invokes.Add((this, methodName, Engine.now + time));
    }

    public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction { }

/// <summary>
/// A coroutine yielding this resumes in the next Engine.Step after Update, like a null yield, and
/// not at the end of the current frame as in Unity.
/// </summary>
public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

/// <summary>
/// Yielding a Coroutine makes the caller wait only one step here; in Unity it waits until that
/// coroutine has finished.
/// </summary>
public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal long yieldFrame;
    internal double resumeAt = -1;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.All)]
public sealed class AddComponentMenu : Attribute {
    public AddComponentMenu(string menuName) { }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute { }
