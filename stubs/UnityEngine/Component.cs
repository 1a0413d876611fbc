// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, invokes) and Coroutine.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour m) Host.Refresh(m); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;   // Awake done; OnEnable called and not yet undone; Start done

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!"); return null; }
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Host.coroutines.FindAll(c => ReferenceEquals(c.owner, this) && c.routine == routine).ForEach(c => c.Stop());
        public void StopAllCoroutines() => Host.coroutines.FindAll(c => ReferenceEquals(c.owner, this)).ForEach(c => c.Stop());

        public void Invoke(string methodName, float time)
        {
            if (Host.Method(GetType(), methodName, 0) == null) Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else Host.invokes.Add((this, methodName, Host.clock + time));
        }
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;      // game time (Host.clock) the current WaitForSeconds ends
        internal int frame;         // frame of the last yield: resumes in a later frame
        internal bool done;

        internal bool Ready => !done && Time.frameCount > frame && Host.clock + 1e-5 >= until;

        internal void Stop() { done = true; Host.coroutines.Remove(this); }

        // Runs to the next yield.
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Host.LogException(e); more = false; }
            if (!more) { Stop(); return; }
            frame = Time.frameCount;
            // Any yield other than WaitForSeconds, including a nested IEnumerator or Coroutine,
            // only waits one frame here, unlike Unity, which waits for the nested routine to
            // finish.
            until = routine.Current is WaitForSeconds w ? Host.clock + w.seconds : 0;
        }
    }
}
