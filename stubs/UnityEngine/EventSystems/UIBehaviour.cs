// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (engine: not rebuilt): the base of UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
