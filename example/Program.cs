// The start: registers the scenes, loads scene 0 (Loading), which goes on to the MainMenu, then runs
// one command a line from standard input (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Binding flags for every reflection lookup the commands make, so private, static and
    /// inherited members can all be reached; FlattenHierarchy adds the public and protected statics
    /// of base types.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    public static void Main()
    {
        // Sets the invariant culture for every parse and print on this thread, so "0.5" in a
        // command reads as a half and numbers print with a '.' whatever the machine's locale; the
        // float.Parse in wait relies on this.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Saved data goes to the folder named in SKIJUMP_DATA when it is set, and otherwise to a
        // skijump-example folder under the system temp path.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("SKIJUMP_DATA") ?? Path.Combine(Path.GetTempPath(), "skijump-example");
        // The first start logs the loading bar on each frame; later calls to Start() stay quiet.
        Start(true);
        string line;
        // Reads one command per line until the input ends; an error in one line is printed and the
        // next line still runs.
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines, and lines whose first non-space character is '#', are skipped without
            // being echoed.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // Reflection wraps a thrown exception in TargetInvocationException, so one level is
            // unwrapped to print the real message.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        }
    }

    /// <summary>Starts the game afresh, as the player does: Loading, then on to the MainMenu.</summary>
    public static void Start(bool log = false)
    {
        // All three are reset before the scenes are registered again, so Start can be called again
        // to begin afresh.
        Engine.Reset();
        PhotonServer.Reset();
        ReInput.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        // The bar is looked up once, while scene 0 is active; Find throws if the Loading scene has
        // no LoadingBar.
        var bar = Find("LoadingBar").GetComponent<Image>();
        // Steps frames until the active scene is no longer build index 0, but at most 100 times;
        // if loading never leaves scene 0, Start still returns after those 100 frames.
        for (int i = 0; i < 100 && SceneManager.GetActiveScene().buildIndex == 0; i++)
        {
            Engine.Frame(0.1f);
            if (log)
                Console.WriteLine($"loading: bar at {bar.fillAmount:F1}");
        }
        // One more frame, so the scene reached from Loading has run a frame before the first
        // command.
        Engine.Frame(0.1f);
    }

    /// <summary>
    /// Splits on spaces, while double quotes group words and are dropped. The flag any marks that
    /// the current word has begun, so a run of spaces gives no empty words but "" still gives one:
    /// set A T.x "" yields set, A, T.x and an empty string. A quote inside a word joins onto it, so
    /// a"b c" becomes the single word ab c. Tabs do not split.
    /// </summary>
    static string[] Split(string line)
    {
        var parts = new List<string>();
        var current = "";
        bool quoted = false, any = false;
        foreach (var ch in line)
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (ch == ' ' && !quoted) { if (any) parts.Add(current); current = ""; any = false; }
            else { current += ch; any = true; }
        if (any)
            parts.Add(current);
        return parts.ToArray();
    }

    public static void Run(string line) => Run(Split(line));

    static void Run(string[] a)
    {
        // The first word picks the command. Commands that break step a frame afterwards; get,
        // wait, show and saved return early and leave time untouched.
        switch (a[0])
        {
            case "load":
                // Loads a scene by the name it was registered under in Scenes.Register.
                SceneManager.LoadScene(a[1]);
                break;
            case "click":
                // Find throws when no object matches the name; an object that has no Button throws
                // here.
                var button = Find(a[1]).GetComponent<Button>() ?? throw new ArgumentException(a[1] + " has no Button");
                // A player cannot press a hidden or non-interactable button, so this command
                // refuses it too.
                if (!button.gameObject.activeInHierarchy || !button.interactable)
                    throw new InvalidOperationException(a[1] + " cannot be clicked now");
                // Guard logs a handler's exception under the button's name instead of failing the
                // command, so the frame after the click still runs.
                Guard(button.name, button.onClick.Invoke);
                break;
            case "call":
                // The call form is call OBJ Type.Member args. The method used is the first with
                // that name whose parameter count equals the number of arguments, so call Menu
                // MenuManager.SetTraining true finds a SetTraining with one parameter. If there is
                // no such method, a property of that name is used through its setter, which takes
                // one argument.
                var (target, type, method) = Member(a[1], a[2]);
                // A property stands for its setter, as a control's value does.
                var m = type.GetMethods(Members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == a.Length - 3)
                    ?? type.GetProperty(method, Members)?.SetMethod ?? throw new ArgumentException("no method " + method);
                object result = null;
                // Each argument is converted to the type of the parameter at its position; if the
                // call throws, Guard logs it and result stays null.
                Guard(a[1], () => result = m.Invoke(target, m.GetParameters().Select((p, i) => Convert(a[i + 3], p.ParameterType)).ToArray()));
                // Void methods and property setters print nothing.
                if (m.ReturnType != typeof(void))
                    Console.WriteLine(Text(result));
                break;
            case "set":
                var (owner, ownerType, path) = Member(a[1], a[2]);
                // The path may be dotted: every name but the last is read, and the last is
                // assigned on the value reached.
                Assign(owner, ownerType, path, a[3]);
                break;
            case "get":
                var (from, fromType, getPath) = Member(a[1], a[2]);
                // Prints the value and returns without a frame, so reading never moves the game
                // on.
                Console.WriteLine(Text(Read(from, fromType, getPath)));
                return;
            case "touch":
                Engine.Touch(Find(a[1]), Find(a[2]));
                break;
            case "press":
                // The controller type is parsed by its enum name, and case counts.
                ReInput.Feed(a[1], (ControllerType)Enum.Parse(typeof(ControllerType), a[2]));
                break;
            case "remote":
                Remote(a);
                break;
            case "save":
                // Only int, float, double, bool and string are accepted as the type word; any
                // other word throws KeyNotFoundException. SaveManager.Set<T> is then called with
                // the key and the converted value, so save Volume float 0.5 calls
                // Set<float>("Volume", 0.5f).
                var saveType = new Dictionary<string, Type> { ["int"] = typeof(int), ["float"] = typeof(float), ["double"] = typeof(double), ["bool"] = typeof(bool), ["string"] = typeof(string) }[a[2]];
                typeof(SaveManager).GetMethod("Set").MakeGenericMethod(saveType).Invoke(null, new[] { a[1], Convert(a[3], saveType) });
                break;
            case "wait":
                // Steps round(seconds × 10) frames. Math.Round rounds halves to even, so wait 0.25
                // gives 2.5, which becomes 2 frames.
                for (int i = 0; i < Math.Round(float.Parse(a[1]) * 10); i++)
                    Engine.Frame(0.1f);
                return;
            case "show":
                Show();
                return;
            case "saved":
                // Reads the private static Data method of SaveManager; keys print in ordinal
                // order, so the output does not depend on the order of insertion.
                var data = (IDictionary)typeof(SaveManager).GetMethod("Data", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                foreach (var key in data.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal))
                    Console.WriteLine($"{key} = {Text(data[key])}");
                return;
            default:
                throw new ArgumentException("unknown command " + a[0]);
        }
        // The count is taken after the command has run, so the extra frame follows only when
        // SceneLoads changes during this frame.
        var loads = Engine.SceneLoads;
        Engine.Frame(0.1f);
        // A new scene gets its first frame too.
        if (loads != Engine.SceneLoads)
            Engine.Frame(0.1f);
    }

    /// <summary>
    /// Runs the action and hands any exception, unwrapped one level from reflection, to
    /// Engine.LogException with the given place; nothing is rethrown.
    /// </summary>
    static void Guard(string where, Action action)
    {
        try { action(); }
        catch (Exception e) { Engine.LogException(e is TargetInvocationException t ? t.InnerException : e, where); }
    }

    static void Remote(string[] a)
    {
        // The second word picks the network action, and the words after it are its arguments.
        switch (a[1])
        {
            case "join": PhotonServer.Join(a[2]); break;
            // The value is typed by Guess: "true" becomes a bool, "3" an int, and anything else a
            // string.
            case "set": PhotonServer.Set(a[2], a[3], Guess(a[4])); break;
            case "leave": PhotonServer.Leave(a[2]); break;
            case "drop": PhotonServer.Drop(); break;
            case "load": PhotonServer.LoadLevel(a[2], a[3]); break;
            case "rpc":
                PhotonServer.Find(a[2]);
                var view = Find(a[3]).GetComponent<PhotonView>();
                // Searches every MonoBehaviour on the view's object for a method of that name
                // marked [PunRPC]; First throws when none matches.
                var m = view.gameObject.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(Members)).First(x => x.Name == a[4] && x.IsDefined(typeof(PunRPC)));
                // The arguments from the sixth word on are converted to the method's parameter
                // types and handed to the view's Receive.
                view.Receive(a[4], m.GetParameters().Select((p, i) => Convert(a[i + 5], p.ParameterType)).ToArray());
                break;
            default: throw new ArgumentException("unknown remote command " + a[1]);
        }
    }

    /// <summary>
    /// bool is tried before int. bool.TryParse ignores case, so "True" becomes a bool, while "1.5"
    /// matches neither and stays a string.
    /// </summary>
    static object Guess(string value) =>
        bool.TryParse(value, out var b) ? b : int.TryParse(value, out var i) ? i : (object)value;

    /// <summary>A name, a path of names joined by '/' (each below the one before), NAME#N for the Nth of that name.</summary>
    public static GameObject Find(string spec)
    {
        // Each part of the spec is searched among the objects in scope, which starts as every live
        // object, and Skip(nth − 1) takes the Nth match counting from 1. After a match, the scope
        // becomes all of that object's descendants, not only its direct children, and Skip(1)
        // drops the object's own Transform. So Menu/BackButton#2 is the second BackButton anywhere
        // below Menu. A '#' at the very start of a part is kept as part of the name.
        IEnumerable<GameObject> scope = Engine.Live;
        GameObject found = null;
        foreach (var part in spec.Split('/'))
        {
            var hash = part.LastIndexOf('#');
            var nth = hash > 0 ? int.Parse(part.Substring(hash + 1)) : 1;
            var name = hash > 0 ? part.Substring(0, hash) : part;
            found = scope.Where(g => g.name == name).Skip(nth - 1).FirstOrDefault() ?? throw new ArgumentException("no object " + spec);
            scope = found.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject);
        }
        return found;
    }

    static (object target, Type type, string path) Member(string obj, string spec)
    {
        // Splits at the first dot, so MenuManager.PlayPanel.name gives the type MenuManager and
        // the path PlayPanel.name; a spec with no dot throws.
        var dot = spec.IndexOf('.');
        string typeName = spec.Substring(0, dot), path = spec.Substring(dot + 1);
        // "-" as the object means a static member: the type is the first loaded type with that
        // simple name, and the target is null.
        if (obj == "-")
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetTypes()).First(t => t.Name == typeName);
            return (null, type, path);
        }
        var go = Find(obj);
        if (typeName == "GameObject")
            return (go, typeof(GameObject), path);
        // Takes the first component whose class or direct base class has that name, so a subclass
        // can be reached by its parent's name.
        var component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().BaseType.Name == typeName) ?? throw new ArgumentException(obj + " has no " + typeName);
        return (component, component.GetType(), path);
    }

    static object Read(object target, Type type, string path)
    {
        // Each dotted part can carry indexes: Scores[0].Score reads Scores, takes element 0 of it
        // as an IList, then reads Score from that element.
        foreach (var part in path.Split('.'))
        {
            var name = part.Split('[')[0];
            target = Get(target, type, name);
            foreach (var index in part.Split('[').Skip(1).Select(x => int.Parse(x.TrimEnd(']'))))
                target = ((IList)target)[index];
            // The next part is looked up on the runtime type of the value, so members of a
            // subclass are found; a null in mid-path leaves type null, and the next lookup throws.
            type = target?.GetType();
        }
        return target;
    }

    static object Get(object target, Type type, string name)
    {
        // A field wins over a property of the same name.
        var f = type.GetField(name, Members);
        if (f != null)
            return f.GetValue(target);
        return (type.GetProperty(name, Members) ?? throw new ArgumentException("no member " + name)).GetValue(target);
    }

    static void Assign(object target, Type type, string path, string value)
    {
        // With dot > 0 the owner of the last name is read first and its runtime type is used; a
        // path of one name is set on the target itself.
        var dot = path.LastIndexOf('.');
        if (dot > 0)
        {
            target = Read(target, type, path.Substring(0, dot));
            type = target.GetType();
            path = path.Substring(dot + 1);
        }
        var f = type.GetField(path, Members);
        if (f != null)
            f.SetValue(target, Convert(value, f.FieldType));
        else
        {
            var p = type.GetProperty(path, Members) ?? throw new ArgumentException("no member " + path);
            p.SetValue(target, Convert(value, p.PropertyType));
        }
    }

    static object Convert(string value, Type type)
    {
        // Converts by target type: enums by name, objects and components through Find (for a
        // GameObject, "null" gives null), vectors from comma lists, object through Guess, and
        // anything else through ChangeType.
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value);
        if (type == typeof(GameObject)) return value == "null" ? null : Find(value);
        if (typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponent(type);
        if (type == typeof(Vector3) || type == typeof(Vector2))
        {
            // Missing parts are padded with zeros, so "1,2" as a Vector3 is (1, 2, 0).
            var v = value.Split(',').Select(float.Parse).Concat(new[] { 0f, 0f }).ToArray();
            return type == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : (object)new Vector2(v[0], v[1]);
        }
        if (type == typeof(object)) return Guess(value);
        // An event's data is made fresh on the current EventSystem, as a pointer event brings it.
        if (typeof(BaseEventData).IsAssignableFrom(type)) return Activator.CreateInstance(type, new object[] { EventSystem.current });
        // Uses the invariant culture, so "0.5" becomes 0.5 for a float and "true" becomes a bool.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// string is matched before IEnumerable, because a string is itself enumerable and would
    /// otherwise print as a list of characters. Lists print nested, as in [1, [2, 3]].
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "null",
        string s => s,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
        Stage s => s.StageName + " K-" + s.KPoint,
        PlayerScore s => $"{{Distance1 {s.Distance1}, Distance2 {s.Distance2}, Score {s.Score}, AI {s.AI}, Waiting {s.Waiting}, DC {s.DC}}}",
        _ => value.ToString()
    };

    /// <summary>Each active object, indented, with what it shows.</summary>
    public static void Show()
    {
        // Only active root objects are listed; inactive ones and their children are left out.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}");
        foreach (var root in Engine.Live.Where(g => g.transform.parent == null && g.activeSelf))
            Show(root, 0);
    }

    /// <summary>
    /// Indents two spaces per level. Each recognised component adds one part, and the first case
    /// that matches it wins.
    /// </summary>
    static void Show(GameObject g, int depth)
    {
        var parts = new List<string>();
        var selected = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == g;
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case Text t: parts.Add($"\"{t.text}\""); break;
                // The fill shows only when it is below 1, and "off" shows when the Image is
                // disabled.
                case Image i: parts.Add($"image {(i.sprite == null ? "none" : i.sprite.name)}{(i.fillAmount < 1f ? $" fill {i.fillAmount:F1}" : "")}{(i.enabled ? "" : " off")}"); break;
                case Slider s: parts.Add($"value {s.value}"); break;
                // An index past the end of the options prints an empty label instead of throwing.
                case Dropdown d: parts.Add($"value {d.value} ({(d.options.Count > d.value ? d.options[d.value].text : "")})"); break;
                case InputField f: parts.Add($"input \"{f.text}\"{(f.isFocused ? " editing" : "")}"); break;
                case Button b: parts.Add(b.interactable ? "button" : "button, not interactable"); break;
                case AudioSource s: parts.Add($"audio {(s.clip == null ? "none" : s.clip.name)}{(s.isPlaying ? " playing" : "")} volume {s.volume}{(s.PlayedOneShots.Count > 0 ? $" one-shots {s.PlayedOneShots.Count}" : "")}"); break;
                // An Animator with no State adds nothing.
                case Animator an when an.State != null: parts.Add($"state {an.State}"); break;
                case Outline o: parts.Add($"outline {o.effectColor}"); break;
                case Collider2D _:
                case Parallax _:
                case PlayerShadow _:
                // Colliders, parallax layers, shadows and cameras all report the world position;
                // Distinct keeps it to one part when an object has several of these.
                case Camera _: parts.Add($"at {g.transform.position}"); break;
            }
        if (selected)
            parts.Add("selected");
        Console.WriteLine(new string(' ', depth * 2) + g.name + (parts.Count > 0 ? ": " + string.Join(", ", parts.Distinct()) : ""));
        // Children are visited in transform order; inactive ones are skipped along with their
        // subtrees.
        foreach (var child in Enumerable.Range(0, g.transform.childCount).Select(g.transform.GetChild).Where(t => t.gameObject.activeSelf))
            Show(child.gameObject, depth + 1);
    }
}
