/*
 * Abstract base for UI components that expose a state and are initialized with an item ID.
 */
namespace Pelsara.MTF.UI.Generic
{
    using UnityEngine;

    public abstract class StateGUI<TStateType, TItemIDType> : MonoBehaviour
    {
        public abstract TStateType State { get; }
        public abstract void Initialize(TItemIDType itemIdType);
    }
}
