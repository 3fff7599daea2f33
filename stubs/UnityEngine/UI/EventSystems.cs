// Stand-in for UnityEngine.EventSystems: the pointer interfaces the project's controls implement,
// and an EventSystem that turns touches into pointer events on the UI under the finger (the topmost
// raycast-target Graphic whose screen rectangle holds the point), as Unity's input module does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Update keeps one PointerEventData per finger in presses, from Began until Ended or Canceled.
    /// Press, drag and Release all go through ExecuteEvents, which walks up from the touched object
    /// to the nearest enabled handler of each kind. Tap runs the same Press and Release without a
    /// finger.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerEnter { get; set; }
        public bool dragging { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public bool eligibleForClick { get; set; }
    }

    public static class ExecuteEvents
    {
        /// <summary>The object itself or its nearest ancestor with a handler of that kind.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => h is Behaviour b && b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        /// <summary>Calls the handlers of the nearest object up the hierarchy that has some.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            var target = GetEventHandler<T>(root);
            if (target == null) return null;
            foreach (var h in target.GetComponents<T>())
                if (h is Behaviour b && b.isActiveAndEnabled) Messages.Run(() => call(h, data));
            return target;
        }
    }

    public class EventSystem : UIBehaviour
    {
        readonly Dictionary<int, PointerEventData> presses = new Dictionary<int, PointerEventData>();
        public int pixelDragThreshold = 10;

        public static EventSystem current =>
            Engine.SceneComponents().OfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled);

        /// <summary>The topmost raycast target under a screen point.</summary>
        public static GameObject RaycastUI(Vector2 point)
        {
            GameObject hit = null;
            // Unity's GraphicRaycaster also honours CanvasGroup.blocksRaycasts and masks. This
            // stub tests only raycastTarget, the enabled state and the screen rectangle.
            foreach (var g in Engine.DrawOrder<UI.Graphic>())
                if (g.raycastTarget && g.isActiveAndEnabled && g.ScreenRect().Contains(point)) hit = g.gameObject;
            return hit;
        }

        void Update()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began)
                {
                    var hit = RaycastUI(t.position);
                    var data = Press(hit, t.position, t.fingerId, t.tapCount);
                    // Unity's input module also sends OnInitializePotentialDrag here and pointer
                    // enter and exit as the finger moves. This stub never sends those, though it
                    // declares their interfaces.
                    data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
                    presses[t.fingerId] = data;
                }
                else if (presses.TryGetValue(t.fingerId, out var data))
                {
                    data.delta = t.position - data.position;
                    data.position = t.position;
                    if (data.pointerDrag != null && !data.dragging && (t.position - data.pressPosition).magnitude >= pixelDragThreshold)
                    {
                        data.dragging = true;
                        data.eligibleForClick = false;
                        ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
                    }
                    if (data.dragging && data.delta != Vector2.zero)
                        ExecuteEvents.ExecuteHierarchy<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    {
                        Release(data, RaycastUI(t.position));
                        presses.Remove(t.fingerId);
                    }
                }
            }
        }

        /// <summary>A finger down on what is under it: pointer down, and what the press may click.</summary>
        static PointerEventData Press(GameObject hit, Vector2 at, int id, int clicks)
        {
            var data = new PointerEventData { pointerId = id, position = at, pressPosition = at, clickCount = clicks, eligibleForClick = true, pointerEnter = hit };
            var down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(hit, data, (h, d) => h.OnPointerDown(d));
            data.pointerPress = down ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            return data;
        }

        static void Release(PointerEventData data, GameObject over)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
            if (data.eligibleForClick && data.pointerPress != null && data.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
            if (data.dragging)
                ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
        }

        /// <summary>A tap on one object: pointer down, up and click, as a finger on it would give.</summary>
        internal static bool Tap(GameObject go)
        {
            if (current == null || (ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) == null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == null))
                return false;
            var rt = go.transform as RectTransform;
            Vector2 at = rt != null ? rt.ScreenRect().center : Vector2.zero;
            Release(Press(go, at, 0, 1), go);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    /// <summary>Hands pointer events on its object to the listeners set for each kind.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(data);
        }

        /// <summary>
        /// Unity's EventTrigger handles every EventTriggerType. This stub implements only click,
        /// down and up, so entries for any other kind never fire.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }
}
