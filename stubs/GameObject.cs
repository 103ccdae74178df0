// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: components, activation,
// the script messages (Awake, OnEnable, Start, Update, ...) found by reflection, coroutines, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, isPrefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool prefab, bool rect)
        {
            this.name = name; isPrefab = prefab;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);
        internal bool InScene { get { var t = tr; while (t.parentT != null) t = t.parentT; return !destroyed && !t.gameObject.isPrefab; } }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) { tr = t; comps.Insert(0, t); return; }
            comps.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(tr is RectTransform))
            {
                var old = tr; var r = new RectTransform { lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
                if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
                foreach (var ch in old.children) { ch.parentT = r; r.children.Add(ch); }
                comps.Remove(old); old.destroyed = true; Attach(r);
                return r;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: " + type + " is not a component type");
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (!c.destroyed && c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (!c.destroyed && c is T t) r.Add(t); return r.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Down(r, includeInactive, true); return r.Count > 0 ? r[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Down(r, includeInactive, false); return r.ToArray(); }
        public T GetComponentInParent<T>() { var r = new List<T>(); Up(r, false, true); return r.Count > 0 ? r[0] : default; }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { var r = new List<T>(); Up(r, includeInactive, false); return r.ToArray(); }

        void Down<T>(List<T> r, bool inactive, bool first)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) if (!c.destroyed && c is T t) { r.Add(t); if (first) return; }
            foreach (var ch in tr.children) { ch.gameObject.Down(r, inactive, first); if (first && r.Count > 0) return; }
        }
        void Up<T>(List<T> r, bool inactive, bool first)
        {
            for (var t = tr; t != null; t = t.parentT)
            {
                if (!inactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.comps) if (!c.destroyed && c is T x) { r.Add(x); if (first) return; }
            }
        }

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, options);

        public static GameObject Find(string name)
        {
            // Only whole names are compared, so a name containing '/' matches just an object named
            // that way. Unity reads such a name as a path down the hierarchy.
            foreach (var g in Engine.objects) if (g.name == name && g.InScene && g.activeInHierarchy) return g;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started, queued;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled { get => enabledField; set { if (enabledField == value) return; enabledField = value; if (go != null) Engine.Refresh(go); } }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.root == routine) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == (object)this) c.done = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator root; internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame; internal double until; internal Coroutine waitFor;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }

    // The engine side of the stand-in: registries, the script messages, coroutines, the per-frame steps (run by Host).
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame, activeScene;
        internal static int? pendingScene;
        internal static bool inFrame;

        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> byName = new Dictionary<(Type, string), List<MethodInfo>>();

        static List<MethodInfo> Methods(Type type, string name)
        {
            if (byName.TryGetValue((type, name), out var l)) return l;
            l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
            return byName[(type, name)] = l;
        }

        internal static void Call(MonoBehaviour mb, int which)
        {
            if (!cache.TryGetValue(mb.GetType(), out var ms))
            {
                ms = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++) ms[i] = Methods(mb.GetType(), names[i]).Find(m => m.GetParameters().Length == 0);
                cache[mb.GetType()] = ms;
            }
            if (ms[which] != null) Invoke(mb, ms[which], null);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            if (g.activeInHierarchy)
                foreach (var c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    MethodInfo one = null, none = null;
                    foreach (var m in Methods(mb.GetType(), name))
                    {
                        var ps = m.GetParameters();
                        if (ps.Length == 0) none ??= m;
                        else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one ??= m;
                    }
                    if (one != null) { any = true; Invoke(mb, one, new[] { value }); }
                    else if (none != null) { any = true; Invoke(mb, none, null); }
                }
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Refresh(GameObject g)
        {
            if (g == null || g.destroyed) return;
            bool live = g.InScene && g.activeInHierarchy;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (live && !mb.awoken) { mb.awoken = true; Call(mb, Awake); }
                bool on = mb.enabled && !mb.destroyed && g.InScene && g.activeInHierarchy;
                if (on && !mb.live)
                {
                    mb.live = true;
                    Call(mb, OnEnable);
                    if (!mb.started && !mb.queued) { mb.queued = true; startQueue.Add(mb); }
                }
                else if (!on && mb.live) { mb.live = false; Call(mb, OnDisable); }
            }
            if (!live) foreach (var co in coroutines) if (co.owner.go == g) co.done = true;
            foreach (var ch in g.tr.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void Retire(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, OnDisable); }
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, OnDestroy);
                RemoveRef(behaviours, mb);
            }
            c.destroyed = true;
        }

        internal static void RemoveRef<T>(List<T> l, T x) where T : class { int i = l.FindIndex(e => ReferenceEquals(e, x)); if (i >= 0) l.RemoveAt(i); }

        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(mb) || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
                co.frame = frame; co.until = 0; co.waitFor = null;
                switch (top.Current)
                {
                    case WaitForSeconds w: co.until = Time.now + w.seconds; return;
                    case Coroutine c: co.waitFor = c; return;
                    case IEnumerator e: co.stack.Push(e); continue;
                    default: return;
                }
            }
        }

        internal static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.queued = false;
                    if (!mb.destroyed && mb.live && !mb.started) { mb.started = true; Call(mb, Start); }
                }
            }
        }

        internal static void Broadcast(int which)
        {
            foreach (var mb in behaviours.ToArray()) if (mb.started && mb.live && !mb.destroyed) Call(mb, which);
        }

        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner)) { co.done = true; continue; }
                if (co.waitFor != null ? !co.waitFor.done : frame <= co.frame || !Time.Reached(co.until)) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunDestroys()
        {
            while (true)
            {
                var due = destroyQueue.FindAll(d => Time.Reached(d.due));
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => Time.Reached(d.due));
                foreach (var d in due) Object.DestroyNow(d.obj);
            }
        }

        internal static void RunSceneLoad()
        {
            if (!(pendingScene is int s)) return;
            pendingScene = null;
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.parentT == null && !g.isPrefab) Object.DestroyNow(g);
            activeScene = s;
            SceneManagement.SceneManager.RaiseLoaded(s);
        }
    }
}
