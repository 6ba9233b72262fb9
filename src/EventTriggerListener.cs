/*
 * Keeps one component per GameObject, holding one multicast delegate per event type. Handlers are
 * joined and removed with delegate + and -, and a pointer click invokes the PointerClick chain
 * with the click's data.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Per-object event hub: Get adds it to the object once; listeners per event type are called
    /// with the event data. Only clicks are delivered.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        private readonly Dictionary<EventTriggerType, Action<BaseEventData>> m_listeners = new Dictionary<EventTriggerType, Action<BaseEventData>>();

        public static EventTriggerListener Get(GameObject go)
        {
            // Reusing the existing component keeps all of an object's handlers in one dictionary,
            // so repeated Get calls never stack components.
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void AddEventListener(EventTriggerType type, Action<BaseEventData> cb)
        {
            Action<BaseEventData> old;
            m_listeners.TryGetValue(type, out old);
            // For a new type old is null, and null + cb gives cb. Adding the same callback twice
            // makes it run twice per event.
            m_listeners[type] = old + cb;
        }

        public void RemoveEventListener(EventTriggerType type, Action<BaseEventData> cb)
        {
            Action<BaseEventData> old;
            if (m_listeners.TryGetValue(type, out old))
            {
                // Removing the last handler leaves a null entry rather than deleting the key;
                // OnPointerClick skips null entries.
                m_listeners[type] = old - cb;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Action<BaseEventData> cb;
            if (m_listeners.TryGetValue(EventTriggerType.PointerClick, out cb) && cb != null)
            {
                cb(eventData);
            }
        }
    }
}
