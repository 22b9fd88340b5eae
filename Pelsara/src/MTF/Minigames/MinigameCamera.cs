using UnityEngine;

namespace Pelsara.MTF.Minigames
{
    /// <summary>
    /// An orthographic minigame camera sized for a target screen: BaseSize is the half height seen on
    /// a screen of the target shape, and narrower screens see more height so the width still fits.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class MinigameCamera : MonoBehaviour
    {
        [SerializeField] private float baseSize = 1f;
        [SerializeField] private float targetWidth = 1080f;
        [SerializeField] private float targetHeight = 1920f;

        private UnityEngine.Camera cameraComponent;

        public float TargetWidth { get { return targetWidth; } }
        public float TargetHeight { get { return targetHeight; } }

        public float BaseSize
        {
            get { return baseSize; }
            set
            {
                baseSize = value;
                ApplySize();
            }
        }

        private void Awake()
        {
            cameraComponent = GetComponent<UnityEngine.Camera>();
            cameraComponent.orthographic = true;
            ApplySize();
        }

        private void Update()
        {
            ApplySize();
        }

        private void ApplySize()
        {
            if (cameraComponent == null)
                return;

            float targetAspect = targetWidth / targetHeight;
            cameraComponent.orthographicSize = baseSize * Mathf.Max(1f, targetAspect / cameraComponent.aspect);
        }
    }
}
