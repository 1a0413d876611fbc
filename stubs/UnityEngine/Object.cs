// Stand-in for the Unity engine: Object (null-equality of destroyed objects, Instantiate, Destroy) and GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            // Destruction happens at once, with OnDisable but no OnDestroy, unlike Unity, which
            // defers it to the end of the frame and calls OnDestroy. Destroying a Transform is
            // silently ignored, whereas Unity logs an error.
            if (Dead(o)) return;
            if (o is GameObject g)
            {
                var tree = g.Tree();
                foreach (var x in tree) foreach (var m in x.Behaviours()) Host.Sleep(m);
                foreach (var x in tree) { x.destroyed = true; x.comps.ForEach(c => c.destroyed = true); Host.objects.Remove(x); }
                g.transform.Detach();
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m) Host.Sleep(m);
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : class =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = CloneTree(original);
            g.transform.localPosition = position;
            g.transform.localRotation = rotation;
            return Wake(g);
        }
        public static GameObject Instantiate(GameObject original) => Wake(CloneTree(original));

        static GameObject Wake(GameObject g)
        {
            foreach (var x in g.Tree()) foreach (var m in x.Behaviours()) Host.Refresh(m);
            return g;
        }

        static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject Clone(GameObject o, Transform parent)
            {
                var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
                var t = g.transform;
                map[o] = g; map[o.transform] = t;
                t.localPosition = o.transform.localPosition; t.localRotation = o.transform.localRotation; t.localScale = o.transform.localScale;
                if (parent != null) t.Attach(parent);
                foreach (var c in o.comps.Where(c => !(c is Transform)))
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour b) ((Behaviour)k)._enabled = b._enabled;
                    g.Attach(k); map[c] = k; pairs.Add((c, k));
                }
                foreach (var ch in o.transform.kids) Clone(ch.gameObject, t);
                return g;
            }
            var root = Clone(original, null);
            root.name = original.name + "(Clone)";
            foreach (var (c, k) in pairs) CopyFields(c, k, map);
            return root;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>
        /// Copies every instance field, private and unserialised ones included, except delegates.
        /// Unity copies only serialised fields. So a non-serialisable reference such as a
        /// Dictionary ends up shared between original and clone, where Unity gives the clone its
        /// initialiser's fresh value.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        // References into the copied hierarchy are remapped; [Serializable] objects, arrays and lists are copied.
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object) return v;
            if (v is Array a)
            {
                var c = (Array)a.Clone();
                map[v] = c;
                var len = Enumerable.Range(0, a.Rank).Select(a.GetLength).ToArray();
                var idx = new int[a.Rank];
                for (int i = 0; i < a.Length && !t.GetElementType().IsValueType; i++)
                {
                    for (int d = a.Rank - 1, r = i; d >= 0; r /= len[d], d--) idx[d] = r % len[d];
                    c.SetValue(Copy(a.GetValue(idx), map), idx);
                }
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (var e in (IList)v) l.Add(Copy(e, map));
                return l;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var o = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = o;
                CopyFields(v, o, map);
                return o;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; comps.Add(c); }
        internal List<GameObject> Tree() => new[] { this }.Concat(transform.kids.SelectMany(k => k.gameObject.Tree())).ToList();
        internal List<MonoBehaviour> Behaviours() => comps.OfType<MonoBehaviour>().ToList();

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Switched(was);
        }
        internal void Switched(bool was)
        {
            if (was != activeInHierarchy) foreach (var g in Tree()) foreach (var m in g.Behaviours()) Host.Refresh(m);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (c is MonoBehaviour m) Host.Refresh(m);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            comps.OfType<T>().Concat(transform.kids.Where(k => k.gameObject.active)
                .SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var m in Behaviours())
            {
                var mi = Host.Method(m.GetType(), method, 1) ?? Host.Method(m.GetType(), method, 0);
                if (mi == null) continue;
                any = true;
                var p = mi.GetParameters();
                var arg = p.Length == 0 ? null : Host.Convert(value, p[0].ParameterType);
                Host.Invoke(m, mi, p.Length == 0 ? new object[0] : new[] { arg });
            }
            // The options argument is ignored, so this error is logged even with
            // DontRequireReceiver, which in Unity suppresses it.
            if (!any) Debug.LogError($"SendMessage {method} has no receiver!");
        }
    }
}
