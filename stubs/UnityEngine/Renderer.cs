// Stand-in for Unity's UnityEngine.Renderer (engine: not rebuilt; holds its material, draws nothing): material makes the
// renderer's own copy on first use; bounds is the world box around the shape of its mesh, sprite or skin.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;

        public Material sharedMaterial { get; set; }
        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                if (instance == null || instance != sharedMaterial)
                    sharedMaterial = instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                return instance;
            }
            set => sharedMaterial = instance = value;
        }

        /// The renderer's shape in its own space; empty for a renderer without one.
        internal virtual Bounds LocalBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3(
                        (i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
                return world;
            }
        }
    }
}
