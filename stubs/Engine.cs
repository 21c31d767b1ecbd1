// Stand-in for the Unity engine's object model, life cycle, frames, coroutines and scene loads,
// with the behaviour the game's scripts rest on. Not the engine: it draws nothing and simulates
// no physics. The host (example/) builds scenes through Engine.Boot and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// ToString gives only the name here; Unity's adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame, or t seconds of scaled time later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.destroys.Add((obj, Time.time + t));
        }
        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            go.transform.root.gameObject.kept = true;
        }

        /// <summary>
        /// Only a GameObject original works: a component original fails the cast and throws, where
        /// Unity copies that component's object and returns the matching component. The copy also
        /// keeps the original's name, without the "(Clone)" suffix Unity adds.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone((GameObject)(Object)original, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            if (!Engine.building && copy.activeInHierarchy) Engine.Activate(copy);
            return (T)(Object)copy;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.rotation = src.transform.rotation;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                // A member-wise copy takes every field, unserialized private ones too, and lists
                // and arrays not of engine objects stay shared with the original. Unity instead
                // copies serialized fields by value and leaves the rest at their initial values.
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = go;
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = mb.on = false;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children.ToList()) Clone(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Fields that point inside the original point at the copies.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Engine.Active().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        /// <summary>
        /// GameObjects are not components here, so asking for GameObject finds none; Unity returns
        /// every active one.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true, kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (Engine.building || !Engine.prefabs) Engine.objects.Add(this);
            else inScene = false;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!inScene || Engine.building || was == activeInHierarchy) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T GetComponent<T>() => components.Where(c => !c.dead).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.dead).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            Engine.Serialize(c);
            components.Add(c);
            if (c is MonoBehaviour mb && inScene && !Engine.building && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        /// <summary>Calls the method on every script on this object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A script without the method is skipped silently; Unity's SendMessage by default logs
            // an error when nothing receives it.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName, value == null ? null : new[] { value });
        }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>This object's and its active children's components.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = gameObject.components.Where(c => !c.dead).OfType<T>().ToList();
            foreach (var child in transform.children) if (child.gameObject.activeSelf) found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.inScene && gameObject.activeInHierarchy) Engine.Enable(mb, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object; Unity refuses and logs an error.
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.routines.Add(co);
            Engine.Step(co);
            return co;
        }

        /// <summary>Scaled time, by name, private methods too; held while time stands still.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
        /// <summary>
        /// As with Invoke, a method name that no script declares is dropped without the error Unity
        /// logs.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Set by the host while building; the local position is kept.</summary>
        public Transform parent
        {
            // Unity's parent setter keeps the world position instead.
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 position
        {
            // A child's world position is only the sum of its parents' offsets, with no parent
            // rotation or scale turning or stretching it as Unity's would; the rotation field
            // likewise does not follow the parent.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        /// <summary>
        /// Frame raises progress by 0.1 a frame up to 0.9 and leaves it there once the load is
        /// done, while Unity's reaches 1.
        /// </summary>
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static Scene GetActiveScene() => Engine.scene;
            public static void LoadScene(int sceneBuildIndex) => Engine.Request(sceneBuildIndex >= 0 && sceneBuildIndex < Engine.buildList.Length ? Engine.buildList[sceneBuildIndex] : "#" + sceneBuildIndex);
            public static void LoadScene(string sceneName) => Engine.Request(sceneName);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the build list, the scene builder, frames of 1/60 s and
    /// the messages the engine sends.
    /// </summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static Scene scene;
        internal static string[] buildList = new string[0];
        internal static bool building, prefabs;
        static Action<string> builder;
        static string pending;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every object of the current scene and the kept ones, inactive too, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
        public static int FrameCount { get; private set; }

        /// <summary>Sets the build list and the builder the host calls for a scene, then opens the scene.</summary>
        public static void Boot(string[] scenes, Action<string> build, string first)
        {
            buildList = scenes;
            builder = build;
            Load(first);
        }

        /// <summary>Objects made inside the action are prefabs: outside the scene, until Instantiate copies them in.</summary>
        public static GameObject Prefab(Func<GameObject> make)
        {
            bool was = building;
            building = false;
            prefabs = true;
            try { return make(); } finally { prefabs = false; building = was; }
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.dead && g.activeInHierarchy).ToList();

        internal static void Request(string name)
        {
            if (Array.IndexOf(buildList, name) < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            else pending = name;
        }

        internal static AsyncOperation RequestAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            if (Array.IndexOf(buildList, name) < 0) Request(name); else loads.Add(op);
            return op;
        }

        static void Load(string name)
        {
            foreach (var go in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) Kill(go);
            scene = new Scene { name = name, buildIndex = Array.IndexOf(buildList, name) };
            building = true;
            try { builder(name); } finally { building = false; }
            foreach (var go in objects.ToList())
                if (!go.dead && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, invokes, destroys, then a scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            foreach (var op in loads.ToList())
                if ((op.progress = Math.Min(0.9f, op.progress + 0.1f)) >= 0.9f) { loads.Remove(op); pending = op.scene; op.isDone = true; }
            foreach (var mb in Running(false)) { mb.started = true; if (Call(mb, "Start", null) is IEnumerator e) mb.StartCoroutine(e); }
            // FixedUpdate runs exactly once per frame while time moves, not on Unity's fixed step,
            // which can run it zero or several times in one frame.
            if (Time.deltaTime > 0) foreach (var mb in Running(true)) Call(mb, "FixedUpdate", null);
            foreach (var mb in Running(true)) Call(mb, "Update", null);
            foreach (var co in routines.ToList()) if (Ready(co)) Step(co);
            foreach (var inv in invokes.ToList())
            {
                if (inv.owner.dead) { invokes.Remove(inv); continue; }
                if (Time.timeScale == 0 || inv.due > Time.time + 1e-6) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                Call(inv.owner, inv.method, null);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-6).ToList())
            {
                destroys.Remove(d);
                if (!d.obj) continue;
                if (d.obj is GameObject go) Kill(go);
                else if (d.obj is Component c) { Kill(c); c.gameObject.components.Remove(c); }
            }
            if (pending != null)
            {
                var name = pending;
                pending = null;
                Load(name);
            }
        }

        /// <summary>Sends a message to every script of the scene, as the engine does for application events.</summary>
        public static void Broadcast(string methodName, object value = null)
        {
            foreach (var go in Active()) go.SendMessage(methodName, value);
        }

        static List<MonoBehaviour> Running(bool started) =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled && mb.awoken && !mb.dead && mb.started == started).ToList();

        internal static object Call(MonoBehaviour mb, string name, object[] args)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError($"{e.InnerException.GetType().Name}: {e.InnerException.Message} in {type.Name}.{name}");
                return null;
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.dead && mb.gameObject.activeInHierarchy) Enable(mb, true);
        }

        internal static void Enable(MonoBehaviour mb, bool on)
        {
            if (mb.on == on) return;
            mb.on = on;
            Call(mb, on ? "OnEnable" : "OnDisable", null);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Enable(mb, false);
            routines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (var c in go.components.ToList()) Kill(c);
            go.dead = true;
            objects.Remove(go);
            go.transform.parent = null;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Enable(mb, false);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.dead = true;
        }

        /// <summary>A serialized string or array that a scene leaves unset is empty, not null.</summary>
        internal static void Serialize(Component c)
        {
            for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                    {
                        if (f.FieldType == typeof(string)) f.SetValue(c, "");
                        else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.dead) { routines.Remove(co); return false; }
            return co.wait switch
            {
                null => FrameCount > co.frame,
                WaitForSeconds => Time.time + 1e-6 >= co.until,
                WaitForSecondsRealtime => Time.realtimeSinceStartup + 1e-6 >= co.until,
                AsyncOperation op => op.isDone,
                Coroutine inner => inner.done,
                _ => FrameCount > co.frame,
            };
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError($"{ex.GetType().Name}: {ex.Message} in {co.owner.GetType().Name} coroutine");
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                co.wait = e.Current;
                co.frame = FrameCount;
                if (e.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (e.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
                if (e.Current is WaitForSecondsRealtime r) co.until = Time.realtimeSinceStartup + r.seconds;
                return;
            }
            co.done = true;
            routines.Remove(co);
        }
    }
}
