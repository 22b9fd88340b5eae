// Stand-in for Unity's UnityEngine.CanvasGroup (engine: not rebuilt; keeps its values, draws nothing).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float groupAlpha = 1f;
        public float alpha { get => groupAlpha; set => groupAlpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
