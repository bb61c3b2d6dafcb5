// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, Slider, Dropdown and
// InputField hold their values and send their events; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    // A control takes the press itself, as in Unity, so a parent's pointer-down handler does not.
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler {
        [SerializeField] Graphic m_TargetGraphic;

        // Set by whoever builds the control (Unity's editor fills it in); null until then.
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

        // Active and enabled: only then does a control answer the pointer.
        protected bool Usable { get { return isActiveAndEnabled; } }

        // A press selects the control.
        public virtual void OnPointerDown(PointerEventData eventData) { eventData.selectedObject = gameObject; }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData) { if (Usable) m_OnClick.Invoke(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (Usable) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // Setting a new value invokes onValueChanged.
        public bool isOn {
            get { return m_IsOn; }
            set {
                if (m_IsOn == value) return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        // A click flips it.
        public virtual void OnPointerClick(PointerEventData eventData) { if (Usable) isOn = !isOn; }
    }

    public class Slider : Selectable {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // Clamped to 0..1; a change invokes onValueChanged.
        public virtual float value {
            get { return m_Value; }
            set {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    // What Dropdown and TMPro's TMP_Dropdown share (a class of this stand-in only). A click opens the list once:
    // a shown copy of the template beside it, named "Dropdown List", with no options in it.
    public abstract class DropdownBase : Selectable, IPointerClickHandler {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] RectTransform m_Template;
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        GameObject m_List;

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (!Usable || m_Template == null || m_List != null) return;
            m_List = Instantiate(m_Template.gameObject, m_Template.parent);
            m_List.name = "Dropdown List";
            m_List.SetActive(true);
        }

        public RectTransform template { get { return m_Template; } set { m_Template = value; } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // There is no option list here: any new value is taken and invokes onValueChanged.
        public int value {
            get { return m_Value; }
            set {
                if (m_Value == value) return;
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : DropdownBase { }

    public class InputField : Selectable {
        public enum ContentType { Standard }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        // Stored only: the text is not checked against it.
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }

        // Null reads as ""; a change invokes onValueChanged.
        public string text {
            get { return m_Text; }
            set {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }
}
