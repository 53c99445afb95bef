// Stand-in for the engine's event system: PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unity's also carries delta, clickCount and pointerId; this stub does not.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int depth;
        public int sortingOrder;
    }
}
