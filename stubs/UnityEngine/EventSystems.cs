// Stand-in for UnityEngine.EventSystems: pointer data and the pointer/drag handler interfaces the console player calls.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    /// <summary>
    /// Only position and delta are kept here; Unity's PointerEventData also carries button, click
    /// count and more, and is built from an EventSystem.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
