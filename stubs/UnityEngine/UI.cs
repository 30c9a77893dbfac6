// Stand-in for the Unity engine (UnityEngine): UnityEngine.UI components, which hold state and events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }

    public class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        /// <summary>Never null: null is kept as "".</summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool supportRichText = true;
        public bool resizeTextForBestFit;
        public float lineSpacing = 1f;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public Type type = Type.Simple;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true;
        public bool preserveAspect;

        /// <summary>Sets the RectTransform's sizeDelta to the sprite's rect size, when there is a sprite.</summary>
        public override void SetNativeSize()
        {
            if ((object)m_Sprite == null || m_Sprite == null) return;
            RectTransform rt = transform as RectTransform;
            if ((object)rt == null) rt = GetComponent<RectTransform>();
            if ((object)rt == null) return;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

        public override void SetNativeSize()
        {
            if ((object)texture == null || texture == null) return;
            RectTransform rt = transform as RectTransform;
            if ((object)rt == null) rt = GetComponent<RectTransform>();
            if ((object)rt == null) return;
            rt.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic;

        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        internal List<Toggle> Toggles { get { return m_Toggles; } }

        internal void Register(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        internal void Unregister(Toggle t) { m_Toggles.Remove(t); }

        internal void NotifyToggleOn(Toggle on, bool sendCallback)
        {
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == on) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in m_Toggles) if (t.isOn) return true;
            return false;
        }

        public void SetAllTogglesOff()
        {
            foreach (Toggle t in m_Toggles.ToArray()) t.isOn = false;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Setting a different value invokes onValueChanged with the new value.</summary>
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if ((object)m_Group != null) m_Group.Unregister(this);
                m_Group = value;
                if ((object)m_Group != null)
                {
                    m_Group.Register(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this, true);
                }
            }
        }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            if (!value && (object)m_Group != null && !m_Group.allowSwitchOff && !OtherOn()) return;
            m_IsOn = value;
            if (value && (object)m_Group != null) m_Group.NotifyToggleOn(this, sendCallback);
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        bool OtherOn()
        {
            // a toggle in a group that forbids all-off may only switch off when another is on
            foreach (Toggle t in m_Group.Toggles) if (t != this && t.m_IsOn) return true;
            return false;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class EndEditEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_CharacterLimit;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        /// <summary>The label that shows the text, kept in step with it when set.</summary>
        public Text textComponent;
        public Graphic placeholder;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        /// <summary>Cut to characterLimit (0 = none); a change invokes onValueChanged.</summary>
        public string text { get { return m_Text; } set { SetText(value, true); } }

        public void SetTextWithoutNotify(string value) { SetText(value, false); }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                SetText(m_Text, true);
            }
        }

        void SetText(string value, bool sendCallback)
        {
            string v = value ?? "";
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
            if (v == m_Text) return;
            m_Text = v;
            if ((object)textComponent != null && textComponent != null) textComponent.text = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>0..1; 1 is the top, as in Unity.</summary>
        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == m_NormalizedPosition) return;
                m_NormalizedPosition = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public void StopMovement() { }
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
    }

    public class Outline : Shadow
    {
    }

    public class LayoutGroup : MonoBehaviour
    {
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }
}
