// Stand-in for the Unity player loop: the host's side of the engine. It builds scenes through the
// host's builders, runs the lifecycle callbacks, frames, coroutines, Invoke, cloning and triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building, initialized;
        static int pendingScene = -1;
        internal static AsyncOperation loading;
        internal static int activeScene = -1;

        /// <summary>How many scenes have loaded since the start.</summary>
        public static int SceneLoads { get; private set; }

        /// <summary>Runs before the behaviours' Update in each frame (Photon's dispatch).</summary>
        public static event Action BeforeUpdate;
        /// <summary>Runs at the end of each frame (Rewired forgets this frame's input).</summary>
        public static event Action EndOfFrame;

        public static IEnumerable<GameObject> Live => all.Where(g => !g.destroyed && !g.IsPrefab).ToList();
        internal static bool IsLive(GameObject g) => !building && !g.destroyed && !g.IsPrefab;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : string.Empty;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Starts afresh: no objects, no scenes, time and the engine's statics reset.</summary>
        public static void Reset()
        {
            foreach (var g in all.ToList())
                DestroyNow(g);
            all.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear(); scenes.Clear();
            pendingScene = activeScene = -1; loading = null; initialized = false;
            Time.Reset();
            Application.QuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AudioSource.PlayedAtPoint.Clear();
        }

        /// <summary>Loads a scene at once, as the player does at start.</summary>
        public static void LoadScene(int index)
        {
            foreach (var g in all.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToList())
                DestroyNow(g);
            activeScene = index;
            SceneLoads++;
            int first = all.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var g in all.Skip(first).Where(g => IsLive(g) && g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList())
                    Activate(c);
            if (!initialized)
            {
                initialized = true;
                var stubs = typeof(Engine).Assembly.GetName().Name;
                foreach (var m in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs)).SelectMany(SafeTypes)
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                    Run(null, m, "RuntimeInitializeOnLoadMethod", null);
            }
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        internal static void RequestScene(int index) => pendingScene = index;

        /// <summary>One frame of the given length in unscaled seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            BeforeUpdate?.Invoke();
            var behaviours = Live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.destroyed && b.enabledCalled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => !b.destroyed && b.enabledCalled && b.started))
                Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (Time.frameCount >= c.frame && Time.time >= c.at)
                    Step(c);
            foreach (var i in invokes.ToList().Where(i => Time.time >= i.at))
            {
                invokes.Remove(i);
                if (!i.owner.destroyed)
                    Call(i.owner, i.method);
            }
            if (loading != null)
            {
                // Loading takes a fixed number of frames here, three steps of 0.3 up to the 0.9
                // cap, so activation comes on the third frame whatever the scene, while Unity's
                // load time depends on the scene's contents.
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                {
                    pendingScene = loading.scene;
                    loading.progress = 1f;
                    loading.isDone = true;
                    loading = null;
                }
            }
            foreach (var o in toDestroy.ToList())
                DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
            EndOfFrame?.Invoke();
        }

        /// <summary>OTHER's collider enters TRIGGER's trigger.</summary>
        public static void Touch(GameObject trigger, GameObject other)
        {
            var collider = other.GetComponent<Collider2D>();
            // Only the trigger's own enabled MonoBehaviours hear of the contact; Unity also sends
            // OnTriggerEnter2D to the other object's scripts, and to disabled behaviours too.
            foreach (var c in trigger.components.OfType<MonoBehaviour>().Where(c => c.enabled).ToList())
                Call(c, "OnTriggerEnter2D", collider);
        }

        internal static GameObject Root(Object o)
        {
            var t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Subtree(t.gameObject)));

        internal static void Activate(Component c)
        {
            if (!c.gameObject.activeInHierarchy || c.destroyed)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool stopCoroutines)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (stopCoroutines)
                coroutines.RemoveAll(r => r.owner == c);
        }

        internal static void ChangeActive(GameObject g, bool active)
        {
            foreach (var c in Subtree(g).Where(s => s.activeInHierarchy == active).SelectMany(s => s.components).ToList())
                if (active) Activate(c);
                else Deactivate(c, true);
        }

        internal static void Destroy(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (!building && (o is GameObject || o is Component))
                toDestroy.Add(o);
            else
                DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is Component c && !(o is Transform))
            {
                Deactivate(c, true);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = o as GameObject ?? ((Component)o).gameObject;
            var tree = Subtree(g).ToList();
            foreach (var c2 in tree.SelectMany(s => s.components).ToList())
                Deactivate(c2, true);
            foreach (var c2 in tree.SelectMany(s => s.components).Where(s => s.awoken).ToList())
                Call(c2, "OnDestroy");
            g.transform.SetParent(null);
            foreach (var s in tree)
            {
                s.destroyed = true;
                s.components.ForEach(x => x.destroyed = true);
                all.Remove(s);
            }
        }

        /// <summary>Calls a callback by name, as the engine does; an exception is logged and the frame goes on.</summary>
        public static void Call(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m != null)
                Run(c, m, c.name, args);
        }

        static void Run(object target, MethodInfo m, string where, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, where + "." + m.Name); }
        }

        public static void LogException(Exception e, string where) =>
            Debug.Log($"{e.GetType().Name} in {where}: {e.Message}");

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e, c.owner.name + " coroutine"); more = false; }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested coroutine or IEnumerator
            // included, just waits one frame; in Unity, yielding a Coroutine waits until that
            // coroutine finishes.
            c.at = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var copy = Clone(source, parent, map);
            foreach (var c in Subtree(copy).SelectMany(s => s.components).Where(c => !(c is Transform)))
                foreach (var f in Fields(c.GetType()))
                    f.SetValue(c, Remap(f.GetValue(c), map));
            if (IsLive(copy) && copy.activeInHierarchy)
                foreach (var c in Subtree(copy).Where(s => s.activeInHierarchy).SelectMany(s => s.components).ToList())
                    Activate(c);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                // Every field not marked readonly is copied, private and unserialized ones
                // included, while Unity's Instantiate carries over only serialized state.
                foreach (var f in Fields(c.GetType()))
                    f.SetValue(n, f.GetValue(c));
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children.ToList())
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly)
                        yield return f;
        }

        // References inside the clone point at the clone's own objects; lists and events are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var n):
                    return n;
                case Events.UnityEventBase e:
                    return e.Copy(d => d.Target is Object t && map.TryGetValue(t, out var n2) ? Delegate.CreateDelegate(d.GetType(), n2, d.Method) : d);
                case Array a when a.GetType().GetElementType().IsSubclassOf(typeof(Object)):
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l)
                        list.Add(Remap(item, map));
                    return list;
            }
            return value;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float at;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
