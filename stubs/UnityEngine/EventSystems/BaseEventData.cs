// Stand-in for the engine's event system: BaseEventData, AxisEventData, MoveDirection.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, it carries no selectedObject, currentInputModule or Use().
    /// </summary>
    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }
}
