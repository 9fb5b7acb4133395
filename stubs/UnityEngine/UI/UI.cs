// Stand-in for the Unity engine: UI components that keep their values and raise their events
// (Button.onClick, Toggle/Slider/ScrollRect.onValueChanged, InputField.onEndEdit).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// UI controls hold their values and raise their events from setters and pointer handlers.
    /// Button and Toggle act on a click only once IsInteractable passes, a Toggle that turns on
    /// switches off the others in its group, and ScrollRect moves its content on drag and clamps it
    /// in LateUpdate.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            // Every color here is white, whereas Unity's default block uses greys for the
            // highlighted, pressed, selected and disabled states.
            get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.white, colorMultiplier = 1f, fadeDuration = 0.1f }; }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        /// <summary>Interactable here and in every CanvasGroup above that lets it through.</summary>
        public bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            return true;
        }
        /// <summary>
        /// Pointer down and up do nothing, so the stored colors never tint targetGraphic, unlike
        /// Unity's color transitions.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleGroup group;
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Shows the mark by enabling its graphic, where Unity fades the graphic's alpha
                // instead.
                if (graphic != null) graphic.enabled = value;
                if (value && group != null) group.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (group != null && m_IsOn && !group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal void TurnOthersOff(Toggle on)
        {
            foreach (var t in FindObjectsOfType<Toggle>()) if (t != on && t.group == this) t.isOn = false;
        }
    }

    /// <summary>
    /// Not a drag handler here, so a pointer drag never moves it; Unity's Slider follows drags.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public int characterLimit;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>
        /// Never true here; Unity sets it while the field is being edited.
        /// </summary>
        public bool isFocused { get; private set; }
        /// <summary>Ends an edit as the player's typing does: sets the text, then raises onEndEdit.</summary>
        public void EndEdit(string typed) { text = typed; isFocused = false; onEndEdit.Invoke(m_Text); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] Vector2 m_Normalized = new Vector2(0f, 1f);
        /// <summary>
        /// Setting it only stores and reports the value; Unity's setter also moves the content to
        /// match.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return m_Normalized; }
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == m_Normalized) return;
                m_Normalized = v;
                onValueChanged.Invoke(m_Normalized);
            }
        }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 d = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            content.anchoredPosition += d;
            // Horizontally, the position moves by the share of the content's overflow of the view
            // (the viewport, else the scroll view itself) that was dragged.
            float overflow = content.sizeDelta.x - (viewport != null ? viewport : (RectTransform)transform).sizeDelta.x;
            if (overflow > 0f) m_Normalized.x = Mathf.Clamp01(m_Normalized.x - d.x / overflow);
            onValueChanged.Invoke(m_Normalized);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        // With a viewport, the content is kept covering it (vertically), as a clamped scroll view does,
        // and the normalized position follows the content.
        void LateUpdate()
        {
            if (viewport == null || content == null || !vertical) return;
            float h = content.sizeDelta.y, bottom = -viewport.pivot.y * viewport.sizeDelta.y, top = bottom + viewport.sizeDelta.y;
            if (h <= top - bottom) return;
            Vector2 a = content.anchoredPosition;
            float low = top - (1f - content.pivot.y) * h, high = bottom + content.pivot.y * h;
            float y = Mathf.Clamp(a.y, low, high), n = (high - y) / (high - low);
            if (y != a.y)
            {
                // The clamp moves the content, which raises the event even at an unchanged position.
                content.anchoredPosition = new Vector2(a.x, y);
                m_Normalized.y = n;
                onValueChanged.Invoke(m_Normalized);
            }
            else normalizedPosition = new Vector2(m_Normalized.x, n);
        }
    }

    public class Mask : UIBehaviour { }
    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
    /// <summary>
    /// No layout is performed, so children keep their positions; Unity arranges them in a grid.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing;
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
    }
}
