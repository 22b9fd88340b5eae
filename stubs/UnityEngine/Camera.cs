// Stand-in for Unity's UnityEngine.Camera (engine: not rebuilt; no rendering).
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }
        /// The first enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }
}
