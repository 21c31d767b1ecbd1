// The start: plays a scene as the editor's Play button would, and takes the player's commands,
// one a line, running one frame after each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static bool ended, built;
    static Dictionary<FieldInfo, object> start;

    /// <summary>Opens the scene (scene 0 when none is named) as a new start, with the PlayerPrefs saved in the file when
    /// one is named and there, else fresh ones, and runs its first frame.</summary>
    public static void Open(string scene = null, string saved = null)
    {
        Debug.Flush();
        if (start == null)
        {
            start = new Dictionary<FieldInfo, object>();
            foreach (var assembly in new[] { typeof(MainMenu).Assembly, typeof(UnityEngine.Object).Assembly })
                foreach (var type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute))))
                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsLiteral && !field.IsInitOnly) start[field] = field.GetValue(null);
        }
        // Every static goes back to its value at the first start; collections start empty.
        foreach (var (field, value) in start)
            field.SetValue(null, value is ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
        if (saved != null && File.Exists(saved))
            foreach (var pref in File.ReadAllLines(saved).Select(l => l.Split(' ')))
                PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
        ended = false;
        Engine.Boot(Scenes.BuildList, name => { Scenes.Build(name); built = true; }, scene ?? Scenes.BuildList[0]);
        Seen();
    }

    /// <summary>The player sees a scene once its first frame has run, so a scene just built gets that frame first.</summary>
    static void Seen()
    {
        if (built) Engine.Frame();
        built = false;
    }

    /// <summary>Writes the PlayerPrefs to the file, a "key value" line each, as the device keeps them.</summary>
    public static void Save(string saved) => File.WriteAllLines(saved, PlayerPrefs.All.Select(p => p.Key + " " + p.Value));

    /// <summary>False once the application has closed.</summary>
    public static bool Running => !ended;

    /// <summary>Any object of the scene by name, inactive ones too.</summary>
    public static GameObject Get(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    /// <summary>Runs one command line, then a frame.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || ended) return;
        Seen();
        try
        {
            switch (words[0])
            {
                case "wait":
                    Frames(Number(words[1]));
                    break;
                case "look":
                    Look();
                    break;
                case "key":
                    Input.down.Add(words[1]);
                    Input.pressed.Add(words[1]);
                    Engine.Frame();
                    Input.pressed.Clear();
                    if (words.Length > 2) Frames(Number(words[2]));
                    Input.down.Clear();
                    break;
                case "pause":
                case "resume":
                    Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                    Engine.Frame();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "collide":
                case "trigger":
                    var a = Find(words[1]);
                    var b = Find(words[2]);
                    if (words[0] == "collide")
                    {
                        a.SendMessage("OnCollisionEnter2D", new Collision2D(b.GetComponent<Collider2D>()));
                        b.SendMessage("OnCollisionEnter2D", new Collision2D(a.GetComponent<Collider2D>()));
                    }
                    else
                    {
                        b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
                        a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                    }
                    Engine.Frame();
                    break;
                case "drag":
                    Drag(Find(words[1]), new Vector3(Number(words[2]), Number(words[3])), words.Length > 4 ? Number(words[4]) : 0);
                    break;
                default:
                    Tap(words[0], words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
                    Engine.Frame();
                    break;
            }
        }
        catch (ArgumentException e)
        {
            Debug.LogError(e.Message);
        }
        if (Application.quitting && !ended)
        {
            Engine.Broadcast("OnApplicationQuit");
            ended = true;
        }
        Debug.Flush();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++) Engine.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no active object named {name}");

    /// <summary>A button whose OnClick calls the method on the object: an int, a string, an object's name, or nothing.
    /// Where the scene has that button, a hidden or not interactable one refuses the tap.</summary>
    static void Tap(string call, string arg)
    {
        int dot = call.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException($"unknown command {call}");
        var target = Find(call.Substring(0, dot));
        string method = call.Substring(dot + 1);
        // A tap reaches the method through the scene's button for the call, where it has one.
        if (Scenes.OnClick.TryGetValue(arg == null ? call : call + " " + arg, out var button) && !(button.gameObject.activeInHierarchy && button.interactable))
            throw new ArgumentException($"tap refused: {button.gameObject.name} is hidden or not interactable");
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            var type = arg == null ? null : m.GetParameters()[0].ParameterType;
            object value = type == null ? null : type == typeof(int) ? int.Parse(arg) : type == typeof(GameObject) ? Get(arg) : arg;
            try { m.Invoke(script, value == null ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogError($"{e.InnerException.GetType().Name}: {e.InnerException.Message} in {script.GetType().Name}.{method}"); }
            return;
        }
        throw new ArgumentException($"{target.name} has no method {method}");
    }

    /// <summary>Press on the object, move the pointer to the world point, hold there, then release.</summary>
    static void Drag(GameObject target, Vector3 to, float seconds)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        target.SendMessage("OnMouseDown");
        Engine.Frame();
        Input.mousePosition = Camera.main.WorldToScreenPoint(to);
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++)
        {
            target.SendMessage("OnMouseDrag");
            Engine.Frame();
        }
        target.SendMessage("OnMouseUp");
        Engine.Frame();
    }

    /// <summary>The screen: each active object that shows something.</summary>
    static void Look()
    {
        Debug.Flush();
        Console.WriteLine($"-- {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}, time scale {Time.timeScale} --");
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var shown = go.GetComponents<Component>().Select(c => c switch
            {
                Text t => $"\"{t.text}\"" + (t.color.Equals(Color.red) ? " (red)" : ""),
                Image i => $"fill {i.fillAmount:0.##}",
                Slider s => $"value {s.value:0.##}",
                Button b => b.interactable ? "button" : "button (not interactable)",
                SpriteRenderer r when r.enabled => "sprite " + r.sprite,
                _ => null,
            }).Where(s => s != null).ToList();
            if (shown.Count > 0) Console.WriteLine($"{go.name}: {string.Join(", ", shown)}");
        }
        Engine.Frame();
    }
}
