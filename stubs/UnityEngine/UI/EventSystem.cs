// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem). Headless there is no UI
// geometry to hit, so whether the pointer is over UI is what the host says (EventSystem.PointerOverUI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.Resetting += () => { m_EventSystems.Clear(); PointerOverUI = false; };
        }

        // The first enabled EventSystem, as in Unity.
        public static EventSystem current => m_EventSystems.Count > 0 ? m_EventSystems[0] : null;

        // Stand-in (host): true while the host's pointer is on UI; default false.
        public static bool PointerOverUI { get; set; }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerOverUI;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }
    }
}
