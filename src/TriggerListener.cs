using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The game's click source. Code binds callbacks per event type (UIBase.SetButton); a prefab can
    /// instead name a public method in "handler", which is looked up on the nearest UIBase above and
    /// called with (EventTriggerType, GameObject). A disabled listener ignores clicks. Selection shows
    /// "selectGo" (if set) and is exclusive inside a TriggerListenerGroup. Every click first raises
    /// ClickWidget with the object's name (the guide and the Smart conditions watch it).
    /// </summary>
    public class TriggerListener : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>Name of the owning panel's public method a click calls when no code binding exists.</summary>
        public string handler;
        /// <summary>Shown while selected.</summary>
        public GameObject selectGo;
        public bool disabled;
        public object userData;

        private readonly Dictionary<EventTriggerType, Action<EventTriggerType, GameObject>> m_callbacks = new Dictionary<EventTriggerType, Action<EventTriggerType, GameObject>>();

        public void SetListener(EventTriggerType type, Action<EventTriggerType, GameObject> cb)
        {
            if (cb == null)
            {
                m_callbacks.Remove(type);
            }
            else
            {
                m_callbacks[type] = cb;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (disabled)
            {
                return;
            }
            TriggerListenerGroup group = GetComponentInParent<TriggerListenerGroup>();
            if (group != null)
            {
                group.selectedTrigger = this;
            }
            GameEventManager.RaiseEventSync(GameEventTypes.ClickWidget, name);
            Fire(EventTriggerType.PointerClick);
        }

        private void Fire(EventTriggerType type)
        {
            Action<EventTriggerType, GameObject> cb;
            if (m_callbacks.TryGetValue(type, out cb))
            {
                cb(type, gameObject);
                return;
            }
            if (type != EventTriggerType.PointerClick || string.IsNullOrEmpty(handler))
            {
                return;
            }
            UIBase panel = GetComponentInParent<UIBase>();
            MethodInfo method = panel == null ? null : panel.GetType().GetMethod(handler, new Type[] { typeof(EventTriggerType), typeof(GameObject) });
            if (method == null)
            {
                Debug.LogErrorFormat("{0}: no handler {1}", name, handler);
                return;
            }
            method.Invoke(panel, new object[] { type, gameObject });
        }

        public void DoSelect()
        {
            TriggerListenerGroup group = GetComponentInParent<TriggerListenerGroup>();
            if (group != null && group.selectedTrigger != this)
            {
                group.selectedTrigger = this;
                return;
            }
            if (selectGo != null)
            {
                selectGo.SetActive(true);
            }
        }

        public void DoDeselect()
        {
            if (selectGo != null)
            {
                selectGo.SetActive(false);
            }
        }
    }
}
