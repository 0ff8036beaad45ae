// A plain stand-in for Unity UI and its events, not Unity itself: only what the game's scripts and the host use.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction mCalls;

        public void AddListener(UnityAction call) => mCalls += call;

        public void Invoke() => mCalls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;

        public bool IsActive() => gameObject.activeInHierarchy;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
