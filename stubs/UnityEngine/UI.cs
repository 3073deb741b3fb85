// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems), kept
// plain: Canvas, CanvasGroup, Text, Image, Button, Slider, GridLayoutGroup; EventSystem hit-tests
// UI objects by their screen rectangles (RectTransform position and sizeDelta in pixels), and
// hands the begin, moves and end of a touch to the drag handler under the finger where it began.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// The event system passed in is dropped in this stub, whereas Unity's BaseEventData keeps
        /// it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => (EventSystem)FindObjectOfType(typeof(EventSystem));
        Component dragged;

        void Update()
        {
            foreach (Touch t in Input.touches)
            {
                var data = new PointerEventData(this) { position = t.position };
                // In this stub the drag begins at touch-down with no movement threshold, whereas
                // Unity sends OnBeginDrag only after the pointer moves past the event system's
                // drag threshold.
                if (t.phase == TouchPhase.Began)
                {
                    var hits = new List<RaycastResult>();
                    RaycastAll(data, hits);
                    dragged = hits.Count > 0 ? (Component)hits[0].gameObject.GetComponentInParent<IDragHandler>() : null;
                    (dragged as IBeginDragHandler)?.OnBeginDrag(data);
                }
                else if (t.phase == TouchPhase.Moved) (dragged as IDragHandler)?.OnDrag(data);
                else if (t.phase == TouchPhase.Ended) { (dragged as IEndDragHandler)?.OnEndDrag(data); dragged = null; }
            }
        }

        /// <summary>Every active UI graphic whose screen rectangle holds the position, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var found = new List<RaycastResult>();
            foreach (UI.Graphic g in (UI.Graphic[])FindObjectsOfType(typeof(UI.Graphic)))
            {
                if (!(g.transform is RectTransform rt) || !g.enabled) continue;
                Vector3 c = rt.position;
                if (System.Math.Abs(eventData.position.x - c.x) <= rt.sizeDelta.x / 2 && System.Math.Abs(eventData.position.y - c.y) <= rt.sizeDelta.y / 2)
                    found.Insert(0, new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position });
            }
            // This stub appends to the caller's list, whereas Unity's RaycastAll clears the list
            // first.
            raycastResults.AddRange(found);
        }
    }
}
