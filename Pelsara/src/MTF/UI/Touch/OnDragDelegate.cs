/*
 * Handler signature for drag events, which receives Unity's pointer event data.
 */
namespace Pelsara.MTF.UI.Touch {
    public delegate void OnDragDelegate(UnityEngine.EventSystems.PointerEventData data);
}
