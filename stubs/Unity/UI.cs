// Stand-in for UnityEngine.UI: the widgets hold their values and draw nothing. What a player does
// to a widget (a click, a drag, typed text) reaches it through its event handler methods, which
// the host calls directly or through the Press/EnterText helpers; the
// widgets then behave as Unity's do (a button runs onClick, a toggle flips and tells its group,
// a slider clamps its value, a scroll rect moves its content).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's UI widgets as holders of their values that draw, lay out and raycast
    /// nothing, with Press and EnterText standing in for a player's tap and typing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        /// <summary>The graphic's material; Unity's default UI material while none is set.</summary>
        public Material material { get { return _material ?? defaultGraphicMaterial; } set { _material = value; } }
        Material _material;
        public static Material defaultGraphicMaterial { get; } = new Material { name = "Default UI Material" };
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Empty, and Image does not override it, so an Image keeps its rect size here, whereas
        /// Unity's Image resizes its rect to its sprite's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }
        Sprite _override;
        public Type type { get; set; }
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
        float _fill = 1f;
        public float alphaHitTestMinimumThreshold { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        /// <summary>A plain estimate: 0.6 of the font size a character, on one line.</summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.6f; } }
        /// <summary>
        /// One line of fontSize times 1.2, with no font metrics or wrapping, where Unity measures
        /// the laid-out text; a 14-point text reads 16.8 whatever its length.
        /// </summary>
        public float preferredHeight { get { return fontSize * 1.2f; } }
    }

    /// <summary>Pointer down selects the object in the event system, as Unity's does.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        /// <summary>interactable, and no CanvasGroup above says otherwise.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        internal override Object CloneShallow()
        {
            var b = (Button)base.CloneShallow();
            b.onClick = (ButtonClickedEvent)onClick.CloneEvent(o => o);
            return b;
        }
        /// <summary>What a tap on the button does: selects it and runs onClick, when the button can be used.</summary>
        public void Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            OnPointerDown(new PointerEventData(EventSystem.current));
            try { onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    /// <summary>
    /// Unlike Unity's slider, this one has no pointer or drag handling, so a drag leaves value
    /// unchanged and only setting value moves it.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float _value, _min, _max = 1f;
        bool _whole;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return _min; } set { _min = value; Set(_value, true); } }
        public float maxValue { get { return _max; } set { _max = value; Set(_value, true); } }
        public bool wholeNumbers { get { return _whole; } set { _whole = value; Set(_value, true); } }
        /// <summary>Clamped to [minValue, maxValue] (rounded with wholeNumbers); a change runs onValueChanged.</summary>
        public float value { get { return _value; } set { Set(value, true); } }

        void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Math.Min(_min, _max), Math.Max(_min, _max));
            if (_whole) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool _isOn;
        ToggleGroup _group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Joining a group while on turns the group's other toggles off.</summary>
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
        /// <summary>A change runs onValueChanged; in a group, turning on turns the others off, and
        /// the last one on stays on unless the group allows switching off.</summary>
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
            if (sendCallback) onValueChanged.Invoke(_isOn);
        }

        void OnEnable() { if (_group != null) _group.RegisterToggle(this); }
        void OnDisable() { if (_group != null) _group.UnregisterToggle(this); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        /// <summary>What a tap on the toggle does: flips it, when it can be used.</summary>
        public void Press() { if (isActiveAndEnabled && IsInteractable()) isOn = !isOn; }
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
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        string _text = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>A change runs onValueChanged.</summary>
        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (value == _text) return;
                _text = value;
                onValueChanged.Invoke(_text);
            }
        }

        /// <summary>What a player typing into the field does: the text changes (onValueChanged), then
        /// the edit ends (onEndEdit), when the field can be used.</summary>
        public void EnterText(string value)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            text = value;
            try { onEndEdit.Invoke(_text); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
        }
    }

    /// <summary>
    /// Unlike Unity's dropdown, a click opens no option list here; a choice is made only by setting
    /// value.
    /// </summary>
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        List<OptionData> _options = new List<OptionData>();
        int _value;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get { return _options; } set { _options = value ?? new List<OptionData>(); } }

        internal override Object CloneShallow()
        {
            var d = (Dropdown)base.CloneShallow();
            d._options = _options.Select(o => new OptionData(o.text, o.image)).ToList();
            return d;
        }

        /// <summary>The chosen option's index, clamped to the options; a change runs onValueChanged.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                onValueChanged.Invoke(_value);
            }
        }
        public void AddOptions(List<string> options) { _options.AddRange(options.Select(s => new OptionData(s))); }
        public void ClearOptions() { _options.Clear(); _value = 0; }
    }

    /// <summary>
    /// Moves its content inside the viewport: a drag moves the content by the pointer's delta,
    /// the normalized positions are computed from the content's and the viewport's rects as Unity
    /// does, and after a drag the content glides on with its velocity (inertia), held inside the
    /// view when clamped. onValueChanged runs in LateUpdate when the content has moved.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        bool dragging;
        Vector2 prevPosition;
        bool hasPrev;

        RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        // The content's rect, in the view's local space.
        Rect ContentBounds()
        {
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
        /// <summary>0 with the content's left edge at the view's, 1 with its right edge at the view's.</summary>
        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        /// <summary>0 with the content's bottom at the view's bottom, 1 with its top at the view's top.</summary>
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            if (content == null) return 0f;
            Rect c = ContentBounds(), v = viewRect.rect;
            float cs = c.size[axis], vs = v.size[axis], cmin = c.min[axis], vmin = v.min[axis];
            if (cs <= vs || Mathf.Approximately(cs, vs)) return vmin > cmin ? 1f : 0f;
            return (vmin - cmin) / (cs - vs);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            Rect c = ContentBounds(), v = viewRect.rect;
            float offset = v.min[axis] - value * (c.size[axis] - v.size[axis]) - c.min[axis];
            if (Math.Abs(offset) < 0.01f) return;
            var delta = Vector3.zero;
            delta[axis] = offset;
            MoveContentInView(delta);
            velocity = axis == 0 ? new Vector2(0, velocity.y) : new Vector2(velocity.x, 0);
        }

        void MoveContentInView(Vector3 viewDelta) { content.position = content.position + viewRect.TransformVector(viewDelta); }

        public void StopMovement() { velocity = Vector2.zero; }

        /// <summary>How far the content must move to lie inside the view (zero when it does).</summary>
        Vector2 Overshoot()
        {
            Rect c = ContentBounds(), v = viewRect.rect;
            var o = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float cmin = c.min[axis], cmax = c.max[axis], vmin = v.min[axis], vmax = v.max[axis];
                if (c.size[axis] <= v.size[axis])
                {
                    if (cmin < vmin) o[axis] = vmin - cmin; else if (cmax > vmax) o[axis] = vmax - cmax;
                }
                else if (cmin > vmin) o[axis] = vmin - cmin;
                else if (cmax < vmax) o[axis] = vmax - cmax;
            }
            return o;
        }

        void Move(Vector2 viewDelta)
        {
            if (!horizontal) viewDelta.x = 0;
            if (!vertical) viewDelta.y = 0;
            MoveContentInView(viewDelta);
            if (movementType != MovementType.Clamped) return;
            var o = Overshoot();
            if (o == Vector2.zero) return;
            MoveContentInView(o);
            velocity = new Vector2(o.x != 0 ? 0 : velocity.x, o.y != 0 ? 0 : velocity.y);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || content == null) return;
            velocity = Vector2.zero;
            dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData == null || !IsActive() || content == null) return;
            var d = (Vector2)viewRect.InverseTransformVector(eventData.delta);
            Move(d);
            // Velocity is the last drag delta over the frame time, whereas Unity blends it toward
            // each frame's movement; a 10-unit move in a 0.02 s frame gives 500 at once.
            velocity = new Vector2(horizontal ? d.x / Time.unscaledDeltaTime : 0, vertical ? d.y / Time.unscaledDeltaTime : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }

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
            // Elastic content jumps straight back inside the view in one frame, where Unity eases
            // it back over its elasticity time; a drag here also moves past the edge by the full
            // delta, without Unity's rubber-band damping.
            if (!dragging && movementType == MovementType.Elastic)
            {
                var o = Overshoot();
                if (o != Vector2.zero) { MoveContentInView(o); velocity = Vector2.zero; }
            }
            var pos = (Vector2)content.localPosition;
            if (hasPrev && pos != prevPosition) onValueChanged.Invoke(normalizedPosition);
            hasPrev = true;
            prevPosition = pos;
        }
    }

    /// <summary>A filter a component on a graphic's object puts on raycasts.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>
    /// Holds its settings only: unlike Unity's, it sets no scale factor on the canvas, so UI sizes
    /// do not follow the screen or referenceResolution.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
    }

    /// <summary>
    /// Empty: unlike Unity's, it finds no graphics under a pointer, so events reach widgets only
    /// through direct calls to their handlers.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>
    /// Clips nothing, where Unity's hides the parts of its children that fall outside its rect.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour { }

    public class Shadow : UIBehaviour { }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
