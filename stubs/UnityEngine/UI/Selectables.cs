// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider and InputField (engine
// stand-in): state holders with their events. StandIn.Player.Click reaches Button and Toggle through
// IPointerClickHandler, Slider through IPointerDownHandler (and Drag through IDragHandler);
// StandIn.Player.Type reaches InputField through StandIn.ITextInput.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        protected bool Usable { get { return interactable && isActiveAndEnabled; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] private bool m_IsOn;

        /// <summary>Setting a new value fires onValueChanged; turning on switches the group's others off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null) group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!Usable) return;
            // In a group that must keep one on, the on toggle stays on.
            if (m_IsOn && group != null && !group.allowSwitchOff) return;
            isOn = !isOn;
        }

        public override string StandInDescribe() { return "Toggle " + (m_IsOn ? "on" : "off"); }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in transform.root.GetComponentsInChildren<Toggle>(true))
                if (t != on && t.group == this) t.isOn = false;
        }
    }

    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] private float m_Value;

        /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) { SetFromPointer(eventData); }

        public virtual void OnDrag(PointerEventData eventData) { SetFromPointer(eventData); }

        // The pointer's place across the rect: its left edge is minValue, its right edge maxValue.
        void SetFromPointer(PointerEventData eventData)
        {
            if (!Usable) return;
            var rt = (RectTransform)transform;
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, null, out local);
            Rect r = rt.rect;
            value = Mathf.Lerp(minValue, maxValue, (local.x - r.x) / r.width);
        }

        public override string StandInDescribe() { return "Slider " + m_Value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }
    }

    public class InputField : Selectable, StandIn.ITextInput
    {
        public enum ContentType { Standard = 0, Password = 7 }

        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>Shows the text (masked for a password), as Unity's text component does.</summary>
        public Text textComponent;
        /// <summary>Shown (enabled) only while the text is empty.</summary>
        public Graphic placeholder;
        public ContentType contentType;
        [SerializeField] private string m_Text = "";

        /// <summary>Setting the text shows it and fires onValueChanged when it changed.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = Shown;
                if (placeholder != null) placeholder.enabled = m_Text.Length == 0;
                onValueChanged.Invoke(v);
            }
        }

        string Shown { get { return contentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text; } }

        /// <summary>Typing replaces the text, then ends the edit.</summary>
        public void StandInType(string typed)
        {
            if (!Usable) return;
            text = typed;
            onEndEdit.Invoke(m_Text);
        }

        public override string StandInDescribe() { return "InputField \"" + Shown + "\""; }
    }
}
