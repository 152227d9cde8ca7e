// Stand-in for UnityEngine.UI: the widgets hold their values and draw nothing. What a player does
// to a widget (a click, a drag, typed text) reaches it through its event handler methods, which
// the host calls directly or through ExecuteEvents; the widgets then behave as Unity's do
// (a button runs onClick, a toggle flips and tells its group, a slider clamps its value...).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public static Material defaultGraphicMaterial { get { return _default ?? (_default = new Material { name = "Default UI Material" }); } }
        static Material _default;

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get { return _material ?? defaultMaterial; } set { _material = value; } }
        Material _material;
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public int depth { get { return -1; } }
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
        }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is ICanvasRaycastFilter filter && (!(c is Behaviour b) || b.isActiveAndEnabled)
                        && !filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                    if (c is CanvasGroup g && !g.blocksRaycasts) return false;
                }
            }
            return true;
        }
    }

    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
        public class CullStateChangedEvent : UnityEvent<bool> { }
        public CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }
        Sprite _override;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
        float _fill = 1f;
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool fillCenter { get; set; } = true;
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public bool useSpriteMesh { get; set; }
        public bool hasBorder { get { return false; } }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
        public override void SetNativeSize()
        {
            if (overrideSprite != null && rectTransform != null) rectTransform.sizeDelta = overrideSprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return texture; } }
        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        /// <summary>A plain estimate: 0.6 of the font size a character, on one line.</summary>
        public virtual float preferredWidth { get { return (text ?? "").Length * fontSize * 0.6f; } }
        public virtual float preferredHeight { get { return fontSize * 1.2f * lineSpacing; } }
        public override string ToString() { return name + " (Text \"" + text + "\")"; }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f), selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    /// <summary>Pointer down selects the object in the event system, as Unity's does.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public virtual bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return true;
        }
        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        internal override Object CloneShallow()
        {
            var b = (Button)base.CloneShallow();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
        /// <summary>What a tap on the button does: selects it and runs onClick when the button can be used.</summary>
        public void Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            OnPointerDown(new PointerEventData(EventSystem.current));
            onClick.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
        public virtual void OnSubmit(BaseEventData eventData) { if (isActiveAndEnabled && IsInteractable()) onClick.Invoke(); }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        public class SliderEvent : UnityEvent<float> { }

        float _value, _min, _max = 1f;
        bool _whole;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public float minValue { get { return _min; } set { _min = value; Set(_value, true); } }
        public float maxValue { get { return _max; } set { _max = value; Set(_value, true); } }
        public bool wholeNumbers { get { return _whole; } set { _whole = value; Set(_value, true); } }
        public virtual float value { get { return _value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(_min, _max) ? 0f : Mathf.InverseLerp(_min, _max, _value); }
            set { this.value = Mathf.Lerp(_min, _max, value); }
        }
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Math.Min(_min, _max), Math.Max(_min, _max));
            if (_whole) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        /// <summary>A drag moves the value by the pointer's move across the slider's rect.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsInteractable() || eventData == null) return;
            var r = rectTransform().rect;
            bool vertical = direction == Direction.BottomToTop || direction == Direction.TopToBottom;
            bool reverse = direction == Direction.RightToLeft || direction == Direction.TopToBottom;
            float length = vertical ? r.height : r.width;
            if (length <= 0f) return;
            float d = (vertical ? eventData.delta.y : eventData.delta.x) / length;
            normalizedValue = normalizedValue + (reverse ? -d : d);
        }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData != null) eventData.useDragThreshold = false; }
        RectTransform rectTransform() { return transform as RectTransform; }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }
        public class ToggleEvent : UnityEvent<bool> { }

        bool _isOn;
        ToggleGroup _group;
        public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
        public Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group.UnregisterToggle(this);
                _group = value;
                if (_group != null && isActiveAndEnabled)
                {
                    _group.RegisterToggle(this);
                    if (_isOn) _group.NotifyToggleOn(this);
                }
            }
        }
        public bool isOn { get { return _isOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool sendCallback)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (_group != null && isActiveAndEnabled && _group.isActiveAndEnabled)
            {
                if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
                {
                    _isOn = true;
                    _group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (graphic != null) graphic.CrossFadeAlpha(_isOn ? 1f : 0f, 0f, true);
            if (sendCallback) onValueChanged.Invoke(_isOn);
        }

        void OnEnable() { if (_group != null) _group.RegisterToggle(this); }
        void OnDisable() { if (_group != null) _group.UnregisterToggle(this); }

        void InternalToggle() { if (isActiveAndEnabled && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
        /// <summary>What a tap on the toggle does.</summary>
        public void Press() { InternalToggle(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        internal override Object CloneShallow()
        {
            var g = (ToggleGroup)base.CloneShallow();
            g.toggles = new List<Toggle>();
            return g;
        }

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }
        public bool AnyTogglesOn() { return toggles.Any(t => t != null && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t != null && t.isOn).ToList(); }
        public Toggle GetFirstActiveToggle() { return toggles.FirstOrDefault(t => t != null && t.isOn); }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in toggles.ToArray()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            allowSwitchOff = old;
        }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public class EndEditEvent : UnityEvent<string> { }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        string _text = "";
        int _limit;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnValidateInput onValidateInput { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public LineType lineType { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public bool readOnly { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public bool isFocused { get; private set; }
        public bool multiLine { get { return lineType != LineType.SingleLine; } }
        public int characterLimit
        {
            get { return _limit; }
            set { _limit = Math.Max(0, value); if (_limit > 0 && _text.Length > _limit) text = _text.Substring(0, _limit); }
        }
        public string text { get { return _text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (lineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
            if (_limit > 0 && value.Length > _limit) value = value.Substring(0, _limit);
            if (value == _text) return;
            _text = value;
            caretPosition = _text.Length;
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string(asteriskChar, _text.Length) : _text;
            if (sendCallback) onValueChanged.Invoke(_text);
        }

        public void ActivateInputField() { if (isActiveAndEnabled && IsInteractable()) isFocused = true; }
        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(_text);
        }
        public void ForceLabelUpdate() { }
        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }

        /// <summary>What a player typing into the field does: focus, the text typed (each change
        /// reported), then the edit ended.</summary>
        public void EnterText(string value)
        {
            if (!isActiveAndEnabled || !IsInteractable() || readOnly) return;
            isFocused = true;
            SetText(value, true);
            DeactivateInputField();
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        public class OptionDataList
        {
            public List<OptionData> options { get; set; } = new List<OptionData>();
        }
        public class DropdownEvent : UnityEvent<int> { }

        List<OptionData> _options = new List<OptionData>();
        int _value;
        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public bool expanded { get; private set; }
        public List<OptionData> options { get { return _options; } set { _options = value ?? new List<OptionData>(); RefreshShownValue(); } }

        internal override Object CloneShallow()
        {
            var d = (Dropdown)base.CloneShallow();
            d._options = _options.Select(o => new OptionData(o.text, o.image)).ToList();
            return d;
        }

        public int value { get { return _value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(int input) { Set(input, false); }
        void Set(int input, bool sendCallback)
        {
            if (Application.isPlaying && (input == _value || _options.Count == 0)) return;
            _value = Mathf.Clamp(input, 0, _options.Count - 1);
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(_value);
        }

        public void RefreshShownValue()
        {
            var data = _value >= 0 && _value < _options.Count ? _options[_value] : null;
            if (captionText != null) captionText.text = data?.text ?? "";
            if (captionImage != null) { captionImage.sprite = data?.image; captionImage.enabled = data?.image != null; }
        }
        public void AddOptions(List<OptionData> options) { _options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { _options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { _options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { _options.Clear(); _value = 0; RefreshShownValue(); }
        public void Show() { if (isActiveAndEnabled && IsInteractable()) expanded = true; }
        public void Hide() { expanded = false; }
        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        /// <summary>What a player picking the option at index does: the list closes and the value changes.</summary>
        public void Choose(int index) { if (!isActiveAndEnabled || !IsInteractable()) return; Hide(); value = index; }
    }

    /// <summary>
    /// Moves its content inside the viewport: a drag moves the content by the pointer's delta,
    /// the normalized positions are computed from the content's and the viewport's rects as Unity
    /// does, and after a drag the content glides on with its velocity (inertia) and stops at the
    /// edges when clamped. onValueChanged runs in LateUpdate when the content has moved.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public bool dragging { get; private set; }
        Vector2 prevPosition;
        bool hasPrev;

        public RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        // Content and view bounds, in the view's local space.
        Rect ViewBounds() { return viewRect.rect; }
        Rect ContentBounds()
        {
            if (content == null) return new Rect();
            var r = content.rect;
            var a = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin)));
            var b = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax)));
            float x = Math.Min(a.x, b.x), y = Math.Min(a.y, b.y);
            return new Rect(x, y, Math.Max(a.x, b.x) - x, Math.Max(a.y, b.y) - y);
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            Rect c = ContentBounds(), v = ViewBounds();
            float cs = c.size[axis], vs = v.size[axis], cmin = c.min[axis], vmin = v.min[axis];
            if (cs <= vs || Mathf.Approximately(cs, vs)) return vmin > cmin ? 1f : 0f;
            return (vmin - cmin) / (cs - vs);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            Rect c = ContentBounds(), v = ViewBounds();
            float hidden = c.size[axis] - v.size[axis];
            float wantedMin = v.min[axis] - value * hidden;
            float offset = wantedMin - c.min[axis];
            if (Math.Abs(offset) < 0.01f) return;
            var delta = Vector3.zero;
            delta[axis] = offset;
            MoveContentInView(delta);
            velocity = axis == 0 ? new Vector2(0, velocity.y) : new Vector2(velocity.x, 0);
        }

        void MoveContentInView(Vector3 viewDelta)
        {
            var worldDelta = viewRect.TransformVector(viewDelta);
            content.position = content.position + worldDelta;
        }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        /// <summary>How far the content lies outside the view on each axis (zero when inside).</summary>
        Vector2 Overshoot()
        {
            Rect c = ContentBounds(), v = ViewBounds();
            var o = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float cmin = c.min[axis], cmax = c.max[axis], vmin = v.min[axis], vmax = v.max[axis];
                if (c.size[axis] <= v.size[axis])
                {
                    // A small content keeps its position relative to the view's pivot side.
                    if (cmin < vmin) o[axis] = vmin - cmin; else if (cmax > vmax) o[axis] = vmax - cmax;
                }
                else if (cmin > vmin) o[axis] = vmin - cmin;
                else if (cmax < vmax) o[axis] = vmax - cmax;
            }
            return o;
        }

        void Move(Vector2 viewDelta)
        {
            if (content == null) return;
            if (!horizontal) viewDelta.x = 0;
            if (!vertical) viewDelta.y = 0;
            MoveContentInView(viewDelta);
            if (movementType != MovementType.Clamped) return;
            var o = Overshoot();
            if (o == Vector2.zero) return;
            MoveContentInView(o);
            velocity = new Vector2(o.x != 0 ? 0 : velocity.x, o.y != 0 ? 0 : velocity.y);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive()) return;
            velocity = Vector2.zero;
            dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData == null || !IsActive()) return;
            var d = viewRect.InverseTransformVector(eventData.delta);
            Move(d);
            float dt = Time.unscaledDeltaTime;
            if (dt > 0) velocity = new Vector2(horizontal ? d.x / dt : 0, vertical ? d.y / dt : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
        public virtual void OnScroll(PointerEventData eventData)
        {
            if (eventData == null || !IsActive()) return;
            var d = eventData.scrollDelta;
            d.y *= -1;
            if (vertical && !horizontal) { if (Math.Abs(d.x) > Math.Abs(d.y)) d.y = d.x; d.x = 0; }
            if (horizontal && !vertical) { if (Math.Abs(d.y) > Math.Abs(d.x)) d.x = d.y; d.y = 0; }
            Move(d * scrollSensitivity);
        }

        void LateUpdate()
        {
            if (content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (!dragging && velocity != Vector2.zero)
            {
                if (inertia)
                {
                    Move(velocity * dt);
                    velocity *= (float)Math.Pow(decelerationRate, dt);
                    if (velocity.magnitude < 1f) velocity = Vector2.zero;
                }
                else velocity = Vector2.zero;
            }
            if (!dragging && movementType == MovementType.Elastic)
            {
                var o = Overshoot();
                if (o != Vector2.zero) { MoveContentInView(o); velocity = Vector2.zero; }
            }
            var pos = (Vector2)content.localPosition;
            if (!hasPrev) { hasPrev = true; prevPosition = pos; return; }
            if (pos != prevPosition)
            {
                prevPosition = pos;
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual bool IsActiveScroll() { return IsActive() && content != null; }
    }

    /// <summary>A filter a component on a graphic's object (or a parent's) puts on raycasts.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        public ScaleMode uiScaleMode { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96f;
        public float defaultSpriteDPI { get; set; } = 96f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;

        /// <summary>The scale the canvas gets on the current screen, as Unity computes it.</summary>
        public float ComputeScaleFactor()
        {
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
            float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
            switch (screenMatchMode)
            {
                case ScreenMatchMode.Expand: return Math.Min(w, h);
                case ScreenMatchMode.Shrink: return Math.Max(w, h);
                default:
                    float lw = (float)Math.Log(w, 2), lh = (float)Math.Log(h, 2);
                    return (float)Math.Pow(2, Mathf.Lerp(lw, lh, matchWidthOrHeight));
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        public override Camera eventCamera
        {
            get
            {
                var c = GetComponent<Canvas>();
                return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
            }
        }

        /// <summary>The graphics under the pointer that take raycasts, topmost (last drawn) first.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            var hits = GetComponentsInChildren<Graphic>()
                .Where(g => g.raycastTarget && g.rectTransform != null
                    && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam)
                    && g.Raycast(eventData.position, cam))
                .Reverse();
            foreach (var g in hits)
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position, index = resultAppendList.Count });
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }
        public Rect canvasRect { get { return (transform as RectTransform).rect; } }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, sp, eventCamera);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public class Outline : Shadow { }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social = 9, Search = 10 }
}
