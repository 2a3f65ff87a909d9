// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, Canvas, CanvasGroup):
// plain components that keep their values; nothing is drawn. Buttons, toggles and sliders call their
// UnityEvents; EventSystem.current keeps the selection and tells the select handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { Canvas c = this; foreach (Canvas p in GetComponentsInParent<Canvas>(true)) c = p; return c; } }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float a = 1f;
        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = null; this.eventSystem = eventSystem; }
        public EventSystem eventSystem { get; }
        public object currentInputModule { get; }
        public GameObject selectedObject { get { return eventSystem != null ? eventSystem.currentSelectedGameObject : null; } }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public MoveDirection moveDir { get; set; }
        public Vector2 moveVector { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        private GameObject selected;

        public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } set { systems.Remove(value); if (value != null) systems.Add(value); } }

        public GameObject currentSelectedGameObject { get { return selected; } }
        public GameObject firstSelectedGameObject { get; set; }
        public bool alreadySelecting { get; private set; }
        public bool sendNavigationEvents { get; set; } = true;

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        /// <summary>The standalone input module's keyboard part: an arrow key moves the selection along the selected
        /// object's navigation, Enter submits it (presses a button, switches a toggle).</summary>
        protected virtual void Update()
        {
            if (current != this || !sendNavigationEvents || selected == null || !selected.activeInHierarchy) return;
            MoveDirection dir = Input.GetKeyDown(KeyCode.UpArrow) ? MoveDirection.Up : Input.GetKeyDown(KeyCode.DownArrow) ? MoveDirection.Down
                : Input.GetKeyDown(KeyCode.LeftArrow) ? MoveDirection.Left : Input.GetKeyDown(KeyCode.RightArrow) ? MoveDirection.Right : MoveDirection.None;
            if (dir != MoveDirection.None)
            {
                Execute<IMoveHandler>(selected, h => h.OnMove(new AxisEventData(this) { moveDir = dir }));
            }
            else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                Execute<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData(this)));
            }
        }

        /// <summary>Unity's ExecuteEvents: each handler on the object gets the event; one that throws is logged and
        /// the others still get it.</summary>
        private static void Execute<T>(GameObject target, Action<T> send)
        {
            foreach (T h in target.GetComponents<T>())
            {
                try { send(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting || selected == this.selected) return;
            alreadySelecting = true;
            GameObject previous = this.selected;
            this.selected = selected;
            if (previous != null) Execute<IDeselectHandler>(previous, h => h.OnDeselect(pointer));
            if (selected != null) Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            alreadySelecting = false;
        }

        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults) { raycastResults.Clear(); }

        public bool IsPointerOverGameObject() { return false; }
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        private void Fire(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Fire(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Fire(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Fire(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Fire(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Fire(EventTriggerType.Deselect, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { Fire(EventTriggerType.Submit, eventData); }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        private static Material defaultGraphicMaterial;
        private Material assigned;

        /// <summary>The material set, or the default UI material that every graphic without one shares.</summary>
        public virtual Material material { get { return assigned ?? defaultMaterial; } set { assigned = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material(Shader.Find("UI/Default"))); } }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = targetColor; }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Text : MaskableGraphic
    {
        private string value = "";
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
        public float preferredWidth { get { return sprite != null ? sprite.rect.width : 0f; } }
        public float preferredHeight { get { return sprite != null ? sprite.rect.height : 0f; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public struct Navigation
    {
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f }; } }
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IMoveHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        private bool isInteractable = true;

        public bool interactable { get { return isInteractable; } set { isInteractable = value; } }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public SpriteState spriteState { get; set; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }

        public virtual bool IsInteractable()
        {
            if (!isInteractable) return false;
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
            {
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual Selectable FindSelectableOnUp() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : (navigation.mode & Navigation.Mode.Vertical) != 0 ? FindSelectable(Vector3.up) : null; }
        public virtual Selectable FindSelectableOnDown() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : (navigation.mode & Navigation.Mode.Vertical) != 0 ? FindSelectable(Vector3.down) : null; }
        public virtual Selectable FindSelectableOnLeft() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : (navigation.mode & Navigation.Mode.Horizontal) != 0 ? FindSelectable(Vector3.left) : null; }
        public virtual Selectable FindSelectableOnRight() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : (navigation.mode & Navigation.Mode.Horizontal) != 0 ? FindSelectable(Vector3.right) : null; }

        /// <summary>Automatic navigation: of the other active, interactable selectables that navigate, the one in that
        /// direction whose distance along it, over its squared distance, is the greatest (by their transforms' positions).</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (Selectable sel in FindObjectsOfType<Selectable>())
            {
                if (sel == this || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None) continue;
                Vector3 v = sel.transform.position - transform.position;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0f) continue;
                float score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = sel; }
            }
            return best;
        }

        /// <summary>An arrow key: the selection moves to the selectable that the navigation names in that direction.</summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = eventData.moveDir == MoveDirection.Up ? FindSelectableOnUp()
                : eventData.moveDir == MoveDirection.Down ? FindSelectableOnDown()
                : eventData.moveDir == MoveDirection.Left ? FindSelectableOnLeft()
                : eventData.moveDir == MoveDirection.Right ? FindSelectableOnRight() : null;
            if (next != null && next.IsActive()) next.Select();
        }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;
        private ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (value != null) value.toggles.Add(this);
                if (on && value != null) value.NotifyToggleOn(this);
            }
        }

        public bool isOn { get { return on; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        private void Set(bool value, bool notify)
        {
            if (on == value) return;
            if (!value && toggleGroup != null && !toggleGroup.allowSwitchOff && toggleGroup.toggles.Count(t => t.on) <= 1) return;
            on = value;
            if (value && toggleGroup != null) toggleGroup.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }

        /// <summary>An enabled toggle is one of its group's (a copy's toggles join the copy's group).</summary>
        protected virtual void OnEnable() { if (toggleGroup != null) toggleGroup.RegisterToggle(this); }
        protected virtual void OnDisable() { if (toggleGroup != null) toggleGroup.UnregisterToggle(this); }

        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void NotifyToggleOn(Toggle toggle, bool notify = true)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle) continue;
                if (notify) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (Toggle t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        private float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public Direction direction { get; set; }
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }

        public float value { get { return current; } set { Set(value, true); } }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (v == current) return;
            current = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        private float current;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get; set; } = 0.2f;
        public int numberOfSteps { get; set; }
        public float value { get { return current; } set { float v = Mathf.Clamp01(value); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string value = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public bool isFocused { get; private set; }
        public bool wasCanceled { get { return false; } }
        public Color selectionColor { get; set; } = new Color(0.65882355f, 0.80784315f, 1f, 0.7529412f);
        public string text { get { return value; } set { string v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); } }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        public void MoveTextEnd(bool shift) { }
    }

    public sealed class Font : Object { }
}
