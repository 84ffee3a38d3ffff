// Stand-in for the Unity engine's event system: not Unity, only the members the game's scripts call.
namespace UnityEngine.EventSystems
{
    // Made by the host, which sets position and calls the handlers itself.
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
