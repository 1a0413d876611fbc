// Stand-in for Unity's UI and UnityEvent: state and listeners only, nothing is drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        // Runtime listeners are kept outside the object, so a copy made by Instantiate starts without them, as in Unity.
        static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> all = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();
        List<UnityAction> listeners => all.GetOrCreateValue(this);

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        // Nothing is wired in an editor here.
        public int GetPersistentEventCount() => 0;

        // Over a copy, since listeners may change the list; null listeners are skipped.
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public Sprite overrideSprite;
    }
}
