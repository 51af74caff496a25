// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Slider, InputField): their values and
// events; the host presses, slides and types through them (the Player invokes Button.onClick itself).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // As in Unity: interactable, and no enabled CanvasGroup on this object or above it forbids it.
        public virtual bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable) return false;
                }
            }
            return m_Interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        // Clamped to minValue..maxValue (rounded when wholeNumbers); onValueChanged fires only on a change.
        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = input < m_MinValue ? m_MinValue : input > m_MaxValue ? m_MaxValue : input;
            if (m_WholeNumbers) newValue = (float)Math.Round(newValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private bool m_ShouldActivateNextUpdate;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
        }

        // As in Unity, the field takes the focus at its next LateUpdate.
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_ShouldActivateNextUpdate = true;
        }

        // Ends the edit: the field loses the focus and onEndEdit fires with the text.
        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (IsInteractable()) m_OnEndEdit.Invoke(m_Text);
        }

        protected virtual void LateUpdate()
        {
            if (!m_ShouldActivateNextUpdate) return;
            m_ShouldActivateNextUpdate = false;
            m_AllowInput = true;
        }

        protected override void OnDisable()
        {
            m_ShouldActivateNextUpdate = false;
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
