// Stand-in for the Unity engine: the host loop (scenes, frames, life cycle, contacts, coroutines, invokes) and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string name, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building, inFrame;
        static string pending;
        internal static double clock;   // game time, kept exact; Time.time is its float

        public static string ActiveScene { get; private set; }
        public static IEnumerable<GameObject> Objects => objects.ToList();

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        public static void LoadScene(string name)
        {
            pending = null;
            var old = objects.ToList();
            // Behaviours of the old scene get OnDisable but never OnDestroy, unlike Unity, which
            // calls OnDestroy on scene unload.
            foreach (var g in old) foreach (var m in g.Behaviours()) Sleep(m);
            Clear(old);
            ActiveScene = name;
            building = true;
            try
            {
                // A name with no builder loads an empty scene here, whereas Unity logs an error
                // and loads nothing.
                if (scenes.TryGetValue(name, out var build)) build();
                else Debug.Log($"Scene '{name}' has no builder: loaded empty");
            }
            finally { building = false; }
            foreach (var g in objects.ToList()) foreach (var m in g.Behaviours()) Refresh(m);
        }

        public static void RunFrame(float dt)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                clock += Time.deltaTime;
                Time.time = (float)clock;
                var all = objects.SelectMany(g => g.Behaviours()).ToList();
                foreach (var m in all) if (m.on && !m.started) { m.started = true; Call(m, "Start"); }
                // Only Start and Update are called each frame. LateUpdate and FixedUpdate never
                // run, unlike Unity.
                foreach (var m in all) if (m.on && m.started) Call(m, "Update");
                foreach (var (a, b) in contacts.ToList())
                    if (!a || !b) contacts.Remove((a, b));
                    else { Send(a, "OnTriggerStay", b.GetComponent<Collider>()); Send(b, "OnTriggerStay", a.GetComponent<Collider>()); }
                foreach (var c in coroutines.ToList()) if (c.Ready) c.Step();
                foreach (var i in invokes.Where(i => i.time <= clock + 1e-5).OrderBy(i => i.time).ToList())
                {
                    invokes.Remove(i);
                    if (i.owner) Call(i.owner, i.name);
                }
            }
            finally { inFrame = false; }
            if (pending != null) LoadScene(pending);
        }

        public static void Touch(GameObject a, GameObject b)
        {
            if (!contacts.Contains((a, b)) && !contacts.Contains((b, a))) contacts.Add((a, b));
            Send(a, "OnTriggerEnter", b.GetComponent<Collider>());
            Send(b, "OnTriggerEnter", a.GetComponent<Collider>());
        }

        public static void Part(GameObject a, GameObject b)
        {
            contacts.Remove((a, b)); contacts.Remove((b, a));
            Send(a, "OnTriggerExit", b.GetComponent<Collider>());
            Send(b, "OnTriggerExit", a.GetComponent<Collider>());
        }

        public static void Crash(GameObject a, float relativeSpeed) => Send(a, "OnCollisionEnter", new Collision
        {
            contacts = new[] { new ContactPoint() },
            relativeVelocity = new Vector3(0, 0, relativeSpeed)
        });

        public static void Reset()
        {
            Clear(objects.ToList());
            pending = null;
            ActiveScene = null;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            clock = 0;
        }

        // Marks objects destroyed with no callbacks and drops all engine state bound to them.
        static void Clear(List<GameObject> old)
        {
            foreach (var g in old) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); contacts.Clear();
        }

        /// <summary>
        /// Outside a frame the scene loads at once. Inside one it loads after the frame ends.
        /// </summary>
        internal static void RequestLoad(string name) { if (inFrame) pending = name; else LoadScene(name); }

        // Brings a behaviour's Awake / OnEnable / OnDisable up to date with its object's state.
        internal static void Refresh(MonoBehaviour m)
        {
            if (building || m.destroyed) return;
            if (!m.awoken && m.gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
            bool want = m.awoken && m._enabled && !m.destroyed && m.gameObject.activeInHierarchy;
            if (want && !m.on) { m.on = true; Call(m, "OnEnable"); }
            else if (!want) Sleep(m);
        }

        internal static void Sleep(MonoBehaviour m)
        {
            if (!m.on) return;
            m.on = false;
            m.StopAllCoroutines();
            Call(m, "OnDisable");
        }

        static void Send(GameObject g, string message, object arg)
        {
            // Only enabled behaviours receive trigger messages here, unlike Unity, which also
            // sends them to disabled ones.
            if (g) foreach (var m in g.Behaviours()) if (m.on) Call(m, message, arg);
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var mi)) return mi;
            for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = mi;
        }

        static void Call(MonoBehaviour m, string name, params object[] args)
        {
            var mi = Method(m.GetType(), name, args.Length);
            if (mi != null) Invoke(m, mi, args);
        }

        // Calls a script method; an exception is logged and the engine goes on, as Unity does.
        internal static void Invoke(object target, MethodInfo mi, object[] args)
        {
            try { mi.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) =>
            Debug.LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");

        internal static object Convert(object value, Type t) =>
            value is string s && t.IsEnum ? Enum.Parse(t, s, true)
            : value is IConvertible && t.IsPrimitive ? System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture)
            : value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
    }
}
