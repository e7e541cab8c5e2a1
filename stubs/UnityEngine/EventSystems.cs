// Stand-in for UnityEngine.EventSystems: pointer events that the host or a test builds and hands to
// a component's handler, as a tap or a drag would.
namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour {
        public int pixelDragThreshold = 10;
        /// <summary>
        /// Found by a search of active objects here, with no setter; Unity keeps its own list of
        /// enabled event systems and lets code set current.
        /// </summary>
        public static EventSystem current => (EventSystem)Object.FindObjectOfType(typeof(EventSystem));
    }

    public class BaseEventData {
        /// <summary>
        /// The argument is ignored here, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
