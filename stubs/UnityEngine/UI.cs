// Stand-in for Unity's UnityEngine.UI: Graphic/Text/Image/RawImage, Button/Toggle/ToggleGroup/
// InputField/Dropdown/ScrollRect, Canvas, CanvasScaler and GridLayoutGroup. State and events are
// real (clicks arrive through Host.Click, drags through Host.Drag); nothing is drawn and no layout
// is computed.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The pointer button in eventData is ignored and there is no interactable check,
            // whereas Unity's Button reacts only to the left button and only when interactable.
            if (IsActive()) m_OnClick.Invoke();
        }
    }

    public class Toggle : UIBehaviour, IPointerClickHandler
    {
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // There is no allowSwitchOff here, so this acts like Unity with that option false: the
            // last toggle that is on in an active group cannot be turned off, except while the
            // group itself is switching toggles off.
            if (!value && m_Group != null && IsActive() && !m_Group.m_SwitchingOff)
            {
                bool other = false;
                foreach (Toggle t in m_Group.m_Toggles) if (t != this && t.m_IsOn) other = true;
                if (!other) return;
            }
            m_IsOn = value;
            if (value && m_Group != null && IsActive()) m_Group.NotifyToggleOn(this, notify);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) isOn = !isOn;
        }

        protected virtual void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] internal List<Toggle> m_Toggles = new List<Toggle>();
        [NonSerialized] internal bool m_SwitchingOff;

        public void RegisterToggle(Toggle toggle)
        {
            if (m_Toggles == null) m_Toggles = new List<Toggle>();
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) { m_Toggles?.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            m_SwitchingOff = true;
            try
            {
                foreach (Toggle t in m_Toggles.ToArray())
                {
                    if (t == toggle) continue;
                    if (sendCallback) t.isOn = false;
                    else t.SetIsOnWithoutNotify(false);
                }
            }
            finally
            {
                m_SwitchingOff = false;
            }
        }

        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t.isOn); }

        public void SetAllTogglesOff() { SetAllTogglesOff(true); }

        public void SetAllTogglesOff(bool sendCallback)
        {
            m_SwitchingOff = true;
            try
            {
                foreach (Toggle t in m_Toggles.ToArray())
                {
                    if (sendCallback) t.isOn = false;
                    else t.SetIsOnWithoutNotify(false);
                }
            }
            finally
            {
                m_SwitchingOff = false;
            }
        }
    }

    public class InputField : UIBehaviour, IPointerClickHandler
    {
        [SerializeField] private string m_Text = "";

        // Focus is what the host's keyboard would give: set by ActivateInputField or by the host.
        public bool isFocused { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                // No onValueChanged is sent and no character limit or content type is applied,
                // unlike Unity's InputField setter.
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
            }
        }

        public void ActivateInputField()
        {
            // Focus is set at once, whereas Unity's InputField only marks the field to be
            // activated on its next update.
            if (IsActive()) isFocused = true;
        }

        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
        }

        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

        protected virtual void OnDisable() { DeactivateInputField(); }
    }

    public class Dropdown : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class DropdownItem : MonoBehaviour, IPointerClickHandler
        {
            [SerializeField] private Text m_Text;
            [NonSerialized] internal Dropdown m_Owner;
            [NonSerialized] internal int m_Index = -1;

            public Text text { get { return m_Text; } set { m_Text = value; } }

            /// <summary>
            /// Unity's DropdownItem handles pointer enter, and a selection arrives through the
            /// item's Toggle; here a click on the item selects it directly.
            /// </summary>
            public virtual void OnPointerClick(PointerEventData eventData)
            {
                if (m_Owner != null && m_Index >= 0) m_Owner.OnSelectItem(m_Index);
            }
        }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private Text m_CaptionText;
        [SerializeField] private Text m_ItemText;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] private GameObject m_List;
        [NonSerialized] private List<DropdownItem> m_Items = new List<DropdownItem>();

        public RectTransform template { get { return m_Template; } set { m_Template = value; } }
        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public Text itemText { get { return m_ItemText; } set { m_ItemText = value; } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                int v = m_Options.Count == 0 ? 0 : Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null ? data.text ?? "" : "";
        }

        public void AddOptions(List<string> list)
        {
            foreach (string s in list) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }

        // Shows the list: a child "Dropdown List" holding one clone of the template's item per option.
        public void Show()
        {
            if (!IsActive() || (m_List != null && IsAlive(m_List))) return;
            DropdownItem proto = m_Template != null ? m_Template.GetComponentInChildren<DropdownItem>(true) : null;
            if (proto == null)
            {
                Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Dropdown.DropdownItem component.");
                return;
            }
            // Unity clones the whole template as the list and adds a blocker behind it; here a new
            // empty object holds only clones of the item, and each clone carries its owner and
            // index.
            m_List = new GameObject("Dropdown List", typeof(RectTransform));
            m_List.transform.SetParent(transform, false);
            m_Items.Clear();
            for (int i = 0; i < m_Options.Count; i++)
            {
                DropdownItem item = CreateItem(proto);
                item.transform.SetParent(m_List.transform, false);
                item.gameObject.name = "Item " + i + ": " + (m_Options[i].text ?? "");
                item.gameObject.SetActive(true);
                item.m_Owner = this;
                item.m_Index = i;
                Text label = item.text != null ? item.text : FindMatching(proto, item, m_ItemText);
                if (label != null) label.text = m_Options[i].text ?? "";
                m_Items.Add(item);
            }
        }

        // The clone's counterpart of a component that lives under the prototype item.
        private static T FindMatching<T>(DropdownItem proto, DropdownItem clone, T original) where T : Component
        {
            if (original == null || !original.transform.IsChildOf(proto.transform)) return null;
            List<string> path = new List<string>();
            for (Transform t = original.transform; t != proto.transform; t = t.parent) path.Insert(0, t.name);
            Transform found = path.Count == 0 ? clone.transform : clone.transform.Find(string.Join("/", path));
            return found != null ? found.GetComponent<T>() : null;
        }

        protected virtual DropdownItem CreateItem(DropdownItem itemTemplate)
        {
            return Instantiate(itemTemplate);
        }

        protected virtual void DestroyItem(DropdownItem item)
        {
            if (item != null) Destroy(item.gameObject);
        }

        public void Hide()
        {
            if (m_List == null) return;
            // The list goes away within this call, while Unity fades it out and destroys it after
            // a delay.
            foreach (DropdownItem item in m_Items.ToArray())
            {
                if (item != null) item.gameObject.SetActive(false);
                DestroyItem(item);
            }
            m_Items.Clear();
            if (IsAlive(m_List))
            {
                m_List.SetActive(false);
                Destroy(m_List);
            }
            m_List = null;
        }

        internal void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }

        protected virtual void OnDisable() { Hide(); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        [NonSerialized] private bool m_Dragging;

        public virtual void OnBeginDrag(PointerEventData eventData) { m_Dragging = IsActive(); }

        // Moves the content with the pointer on both axes, kept within the view.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || content == null) return;
            RectTransform view = transform as RectTransform;
            Vector2 p = content.anchoredPosition + eventData.delta;
            if (view != null)
            {
                for (int axis = 0; axis < 2; axis++)
                {
                    // Unity's ScrollRect lets content overshoot elastically by default and honours
                    // its horizontal and vertical flags; here both axes are clamped. Content 300
                    // wide in a 100 wide view gives half 100, so x stays within -100 to 100.
                    float half = Mathf.Max(0f, content.sizeDelta[axis] - view.sizeDelta[axis]) / 2f;
                    p[axis] = Mathf.Clamp(p[axis], -half, half);
                }
            }
            content.anchoredPosition = p;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        protected virtual void OnDisable() { m_Dragging = false; }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
    }
}
