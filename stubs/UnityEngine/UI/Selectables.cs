// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, InputField, Slider, Scrollbar).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() { return interactable; }
        /// <summary>
        /// This calls EventSystem.current unconditionally, while Unity returns early when there is
        /// no current EventSystem or a selection is already in progress.
        /// </summary>
        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData eventData) { if (IsActive() && IsInteractable()) Select(); }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        /// <summary>
        /// Pointer enter and exit do nothing here, while Unity's Selectable runs its colour, sprite
        /// or animation transition.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                ToggleGroup old = m_Group;
                if (old != null) old.UnregisterToggle(this);
                m_Group = value;
                if (value == null) return;
                value.RegisterToggle(this);
                if (value != old && m_IsOn && IsActive()) value.NotifyToggleOn(this);
            }
        }

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public partial class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
        public bool AnyTogglesOn() { return m_Toggles.Exists(t => t != null && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t != null && t.isOn); }

        /// <summary>
        /// A toggle from outside the group is silently registered here, while Unity's
        /// NotifyToggleOn throws an ArgumentException for a toggle that is not in the group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            RegisterToggle(toggle);
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle && t != null) t.isOn = false;
        }

        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != null) t.isOn = false;
            allowSwitchOff = old;
        }
    }

    public partial class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnValidateInput onValidateInput { get; set; }
        Text m_TextComponent;
        // A placeholder's InputField shows its text in its Text child, as Unity's prefab has it.
        public Text textComponent
        {
            get
            {
                if (m_TextComponent == null && gameObject.IsPlaceholder) m_TextComponent = transform.Find("Text").GetComponent<Text>();
                return m_TextComponent;
            }
            set { m_TextComponent = value; }
        }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                string val = (value ?? "").Replace("\0", "");
                // Only onValidateInput filters characters here, and contentType is applied only
                // for masking, while in Unity content types such as IntegerNumber or EmailAddress
                // also reject characters.
                if (onValidateInput != null)
                {
                    var sb = new System.Text.StringBuilder();
                    foreach (char c in val)
                    {
                        char v = onValidateInput(sb.ToString(), sb.Length, c);
                        if (v != 0) sb.Append(v);
                    }
                    val = sb.ToString();
                }
                if (characterLimit > 0 && val.Length > characterLimit) val = val.Substring(0, characterLimit);
                if (val == m_Text) return;
                m_Text = val;
                if (textComponent != null) textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', val.Length) : val;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public partial class Slider : Selectable
    {
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }
        float m_Min, m_Max = 1f, m_Value;
        bool m_Whole;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_Whole; } set { m_Whole = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, m_Value); }
            set { Set(Mathf.Lerp(m_Min, m_Max, value)); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (m_Whole) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public partial class Scrollbar : Selectable
    {
        [Serializable] public partial class ScrollEvent : UnityEvent<float> { }
        float m_Value, m_Size = 0.2f;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public float value
        {
            get { return m_Value; }
            set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }
}
