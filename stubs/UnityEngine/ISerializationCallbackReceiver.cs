// Stand-in for Unity's UnityEngine.ISerializationCallbackReceiver (engine: not rebuilt; the interface only).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
