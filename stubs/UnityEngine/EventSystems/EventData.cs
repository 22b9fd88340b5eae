// Stand-in for Unity's UnityEngine.EventSystems BaseEventData and PointerEventData (engine: not rebuilt; plain data).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModuleEventSystem = eventSystem; }
        readonly EventSystem currentInputModuleEventSystem;
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int pointerId { get; set; }
        public InputButton button { get; set; }
        /// The camera of the press that started this pointer's gesture.
        public Camera pressEventCamera { get; set; }
    }
}
