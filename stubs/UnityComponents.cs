// Stand-in for the Unity engine's built-in components and assets (Transform, colliders, Rigidbody,
// Light, Animator, renderers, materials, audio, text and font assets), written for this project;
// not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable {
    internal Transform parentT;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position {
        get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
        set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation {
        get => parentT == null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 eulerAngles {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public Vector3 forward => rotation * Vector3.forward;

    // Setting the parent keeps the world position, rotation and scale.
    public Transform parent {
        get => parentT;
        set {
            if (ReferenceEquals(value, parentT)) return;
            for (Transform t = value; t != null; t = t.parentT) {
                if (ReferenceEquals(t, this)) return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = value;
            value?.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = value == null ? Vector3.one : value.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
    }

    internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

    public void LookAt(Transform target) {
        Vector3 direction = target.position - position;
        if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// Internal here, as is lossyScale; Unity makes TransformPoint, InverseTransformPoint and
    /// lossyScale public.
    /// </summary>
    internal Vector3 TransformPoint(Vector3 p) {
        Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
        return parentT == null ? q : parentT.TransformPoint(q);
    }

    internal Vector3 InverseTransformPoint(Vector3 p) {
        Vector3 q = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
        return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    // Enumerates the direct children over a snapshot, so they may be destroyed meanwhile.
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

public class RectTransform : Transform { }

// Colliders are axis-aligned boxes in world space; Engine.Physics raises OnTriggerEnter.
public class Collider : Component {
    public bool enabled { get; set; } = true;
    internal virtual Vector3 localCenter => Vector3.zero;
    internal virtual Vector3 halfSize => Vector3.zero;
}

public class BoxCollider : Collider {
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    /// <summary>
    /// Engine.Physics ignores the box's rotation, so a turned box is still tested axis-aligned,
    /// whereas Unity's box colliders turn with their transform.
    /// </summary>
    internal override Vector3 localCenter => center;
    internal override Vector3 halfSize => size * 0.5f;
}

public class SphereCollider : Collider {
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    internal override Vector3 localCenter => center;
    /// <summary>
    /// A sphere is tested here as a box with half-size radius on every axis, scaled per axis, so
    /// the corners of that box overlap too; Unity tests a true sphere sized by the largest axis
    /// scale.
    /// </summary>
    internal override Vector3 halfSize => new(radius, radius, radius);
}

[Flags]
public enum RigidbodyConstraints {
    None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
}

// Data only: nothing is simulated.
public class Rigidbody : Component {
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }
    public RigidbodyConstraints constraints { get; set; }
}

public enum LightShadows { None, Hard, Soft }

public class Light : Behaviour {
    public LightShadows shadows { get; set; }
}

public class Animator : Behaviour {
    // Stand-in extra: the state last asked for with Play.
    [field: NonSerialized] public string currentState { get; private set; }

    public void Play(string stateName) => currentState = stateName;
}

public class Renderer : Component {
    Material[] shared = new Material[0];
    [NonSerialized] bool instanced;

    // The first read gives this renderer its own copies of the shared materials.
    public Material[] materials {
        get {
            if (!instanced) {
                instanced = true;
                shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
            }
            return (Material[])shared.Clone();
        }
        set {
            shared = (Material[])value.Clone();
            instanced = false;
        }
    }

    public Material material {
        get {
            Material[] mats = materials;
            return mats.Length > 0 ? mats[0] : null;
        }
        set {
            Material[] mats = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
            mats[0] = value;
            materials = mats;
        }
    }
}

public class SkinnedMeshRenderer : Renderer { }

public class Material : Object {
    readonly Dictionary<string, Color> colors = new();

    public Material(Shader shader) => this.shader = shader;

    public Material(Material source) {
        shader = source.shader;
        name = source.name;
        foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
    }

    public Shader shader { get; set; }
    public void SetColor(string propertyName, Color value) => colors[propertyName] = value;

    public Color GetColor(string propertyName) {
        colors.TryGetValue(propertyName, out Color value);
        return value;
    }
}

public class Shader : Object {
    internal static readonly Dictionary<string, Shader> cache = new();

    Shader(string name) => this.name = name;

    /// <summary>
    /// An unknown name makes a new shader here, while Unity's Shader.Find gives null for a shader
    /// it cannot find.
    /// </summary>
    public static Shader Find(string name) {
        if (!cache.TryGetValue(name, out Shader shader) || shader == null) cache[name] = shader = new Shader(name);
        return shader;
    }
}

public class Sprite : Object { }

public class Font : Object {
    public Font(string name) => this.name = name;
}

public class TextAsset : Object {
    public TextAsset(string text) => this.text = text;
    public string text { get; }
}

public class AudioClip : Object {
    // Stand-in constructor: Unity makes clips from imported files.
    public AudioClip(string name, float length) {
        this.name = name;
        this.length = length;
    }

    public float length { get; }
}

public class AudioSource : Behaviour {
    [NonSerialized] double playedAt = -1;

    public AudioClip clip { get; set; }
    public bool isPlaying => clip != null && playedAt >= 0 && Engine.now - playedAt + Engine.Eps < clip.length;
    public void Play() => playedAt = Engine.now;
    public void Stop() => playedAt = -1;

    /// <summary>
    /// Only writes the clip's name; position and volume are ignored, whereas Unity plays the clip
    /// through a temporary object at that position.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
        Console.WriteLine("PlayClipAtPoint " + clip.name);
    }
}
