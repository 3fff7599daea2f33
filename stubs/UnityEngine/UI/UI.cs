// Stand-in for UnityEngine.UI (uGUI): graphics keep their colour, sprite, text and fill; buttons,
// sliders and scroll rects answer the pointer events of the EventSystem. On an overlay canvas a
// RectTransform's world position is in screen pixels.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// UI graphics and controls that hold their settings in fields and respond only to the pointer
    /// calls of ExecuteEvents.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual void SetNativeSize() { }
        internal Rect ScreenRect() => rectTransform != null ? rectTransform.ScreenRect() : new Rect();
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>
    /// Image does not override SetNativeSize in this stub, so the rect stays as it is. Unity's
    /// Image resizes it to the sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Font : Object { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Unity's Selectable also refuses interaction when a parent CanvasGroup is not
        /// interactable. This stub ignores CanvasGroup.
        /// </summary>
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get => maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        /// <summary>The pointer sets the value from where it stands along the slider.</summary>
        void SetFromPointer(PointerEventData d)
        {
            if (!IsInteractable()) return;
            var r = ((RectTransform)transform).ScreenRect();
            normalizedValue = r.width > 0 ? Mathf.Clamp01((d.position.x - r.x) / r.width) : 0;
        }
        public void OnPointerDown(PointerEventData eventData) => SetFromPointer(eventData);
        public void OnDrag(PointerEventData eventData) => SetFromPointer(eventData);
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null || !IsActive()) return;
            Vector2 d = eventData.delta;
            // Unlike Unity's ScrollRect, this adds the raw delta with no bounds, elasticity or
            // inertia, and never changes velocity. Unity passes normalizedPosition to
            // onValueChanged, not anchoredPosition.
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
            onValueChanged.Invoke(content.anchoredPosition);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}
