// Stand-in for UnityEngine.EventSystems (no engine here): the EventSystem that scripts ask whether the pointer is over UI (the host says), the pointer event data and the pointer handler interfaces that the host's clicks call.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        // The enabled EventSystems, oldest first; the first is current, as in Unity.
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private bool m_PointerOverGameObject;

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        // Stand-in only: whether the pointer is over a UI object (the host sets it; false by default).
        public bool EnginePointerOverGameObject
        {
            get { return m_PointerOverGameObject; }
            set { m_PointerOverGameObject = value; }
        }

        public bool IsPointerOverGameObject()
        {
            return m_PointerOverGameObject;
        }

        protected virtual void OnEnable()
        {
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            s_Systems.Remove(this);
        }
    }
}
