// Stand-in for Unity's UnityEngine.Camera (engine: not rebuilt; no rendering): a perspective or orthographic camera looking
// along its transform's forward, projecting points for real onto the screen (Screen size, or the aspect set on it).
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? fixedAspect;

        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        /// Half the view's height in world units, for an orthographic camera.
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }
        public void ResetAspect() => fixedAspect = null;

        /// The first enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float TanHalfFov => (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic) return new Vector3(0.5f + 0.5f * p.x / (orthographicSize * aspect), 0.5f + 0.5f * p.y / orthographicSize, p.z);
            var z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * TanHalfFov * aspect), 0.5f + 0.5f * p.y / (z * TanHalfFov), p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * TanHalfFov * aspect, (position.y / Screen.height * 2f - 1f) * TanHalfFov, 1f);
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(local.x / TanHalfFov * orthographicSize, local.y / TanHalfFov * orthographicSize, nearClipPlane), transform.forward);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }

        public RenderTexture targetTexture { get; set; }

        /// Draws no geometry: the target is cleared to the background colour.
        public void Render()
        {
            if (targetTexture == null) return;
            Color c = backgroundColor;
            byte[] rgba = { (byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255),
                (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255) };
            for (int i = 0; i < targetTexture.Pixels.Length; i++) targetTexture.Pixels[i] = rgba[i % 4];
        }

        /// Takes over the other camera's settings, target and transform.
        public void CopyFrom(Camera other)
        {
            depth = other.depth;
            fieldOfView = other.fieldOfView;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            backgroundColor = other.backgroundColor;
            cullingMask = other.cullingMask;
            fixedAspect = other.fixedAspect;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }
    }
}
