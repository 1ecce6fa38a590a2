// Stands in for part of the Unity engine: the event system's types (UnityEngine.EventSystems) that
// the UI and the game's handlers use.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseRaycaster : UIBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
