// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, invokes) and Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(method, value, options);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour m) Host.Refresh(m); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;   // Awake done; OnEnable called and not yet undone; Start done

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!"); return null; }
            var c = new Coroutine { owner = this, routine = routine };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Host.coroutines.FindAll(c => ReferenceEquals(c.owner, this) && c.routine == routine).ForEach(c => c.Stop());
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopAllCoroutines() => Host.coroutines.FindAll(c => ReferenceEquals(c.owner, this)).ForEach(c => c.Stop());

        public void Invoke(string methodName, float time)
        {
            if (Host.Method(GetType(), methodName, 0) == null) Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else Host.invokes.Add((this, methodName, Host.clock + time));
        }
        public void CancelInvoke() => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double until;      // game time (Host.clock) the current WaitForSeconds ends
        internal int frame;         // frame of the last yield: resumes in a later frame
        internal Coroutine waitFor; // a yielded Coroutine: resumes when it is done
        internal bool done;

        internal bool Ready => !done && Time.frameCount > frame && Host.clock + 1e-5 >= until && (waitFor == null || waitFor.done);

        internal void Stop() { done = true; Host.coroutines.Remove(this); }

        // Runs to the next yield; a yielded IEnumerator runs nested.
        internal void Step()
        {
            waitFor = null;
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Host.LogException(e); break; }
                if (!more) { stack.Pop(); continue; }
                frame = Time.frameCount;
                until = top.Current is WaitForSeconds w ? Host.clock + w.seconds : 0;
                if (top.Current is IEnumerator e2) { stack.Push(e2); continue; }
                waitFor = top.Current as Coroutine;
                return;
            }
            Stop();
        }
    }
}
