// Stand-in for UnityEngine.EventSystems (no engine here): the EventSystem that scripts ask whether the pointer is over UI (never here), the pointer event data and the pointer handler interfaces that the host's clicks call.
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
        internal BaseEventData(EventSystem eventSystem)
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

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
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
