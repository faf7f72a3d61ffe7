// Stand-in for the Unity engine's plain services: time, logging, application, resources, maths,
// attributes, animation, audio, camera, renderers and 2D physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Set by the host: the folder of the save file.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "skijump");
        /// <summary>Settable by the host, to take the internet away.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Quit only raises QuitRequested for the host to read, whereas in a Unity player it shuts
        /// the application down.
        /// </summary>
        public static void Quit() => QuitRequested = true;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    /// <summary>Loads from the Resources folder beside the program: .txt as TextAsset, .png as Sprite.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Only TextAsset, read from a .txt file, and Sprite, from a .png, can load here; any other
        /// type gives null, where Unity loads every asset type kept under Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
                return null;
            var ext = typeof(T) == typeof(TextAsset) ? ".txt" : typeof(T) == typeof(Sprite) ? ".png" : null;
            if (ext == null || !File.Exists(file + ext))
                return null;
            if (!cache.TryGetValue(file + ext, out var asset))
                cache[file + ext] = asset = ext == ".txt"
                    ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) }
                    : new Sprite { name = Path.GetFileName(path) };
            return (T)asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).Distinct().ToArray();
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 down => new Vector2(0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var d = target - current;
            var m = d.magnitude;
            return m <= maxDistanceDelta || m == 0f ? target : current + d * (maxDistanceDelta / m);
        }

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    // Not [Serializable], as in the engine.
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Components are compared exactly here, so vectors that differ only by a rounding error
        /// are unequal, unlike Unity, whose == treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly List<(string state, StateMachineBehaviour behaviour)> behaviours = new List<(string, StateMachineBehaviour)>();

        /// <summary>The state that Play last entered.</summary>
        public string State { get; private set; }

        /// <summary>Host side: what the controller asset does, a behaviour on a state.</summary>
        public void AddBehaviour(string state, StateMachineBehaviour behaviour) => behaviours.Add((state, behaviour));

        public void Play(string stateName)
        {
            if (State != null && State != stateName)
                foreach (var b in behaviours.Where(b => b.state == State).ToList())
                    b.behaviour.OnStateExit(this, default, 0);
            State = stateName;
        }

        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every PlayClipAtPoint: the clip, where and how loud.</summary>
        public static readonly List<(AudioClip clip, Vector3 position, float volume)> PlayedAtPoint = new List<(AudioClip, Vector3, float)>();
        /// <summary>Every PlayOneShot on this source.</summary>
        public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        void Awake() => isPlaying = playOnAwake && clip != null;

        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Stop, even after a clip that does not
        /// loop would have ended; in Unity it turns false when playback finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayedOneShots.Add(clip);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => PlayedAtPoint.Add((clip, position, volume));
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Only the object's tag and active state are checked, not whether the Camera component
        /// itself is enabled, while Unity's Camera.main returns only an enabled camera.
        /// </summary>
        public static Camera main => (Camera)Engine.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class SkinnedMeshRenderer : Component
    {
        Material[] _materials = new Material[0];

        /// <summary>
        /// Only the array is copied and the Material objects stay shared, whereas Unity's materials
        /// getter gives the renderer its own instances of them.
        /// </summary>
        public Material[] materials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public struct LayerMask
    {
        /// <summary>Host side: the project's layer names, by index.</summary>
        public static string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "Ground", "Water", "UI" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public static class Physics2D
    {
        /// <summary>The nearest box collider on a masked layer that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (var c in Engine.Live.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled))
            {
                // Every Collider2D counts as an axis-aligned box of its size centred on the
                // transform's position, so scale, rotation, offset and the real collider shape are
                // ignored, unlike in Unity.
                Vector2 centre = c.transform.position;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, direction.x, centre.x - c.size.x / 2, centre.x + c.size.x / 2, ref tMin, ref tMax)
                    || !Slab(origin.y, direction.y, centre.y - c.size.y / 2, centre.y + c.size.y / 2, ref tMin, ref tMax) || tMin >= bestT)
                    continue;
                bestT = tMin;
                best = new RaycastHit2D { collider = c, point = origin + direction * tMin };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (d == 0f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }
}
