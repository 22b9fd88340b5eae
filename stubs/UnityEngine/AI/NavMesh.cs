// Stand-in for Unity's UnityEngine.AI.NavMesh (engine: not rebuilt; no baked mesh: the whole world is one walkable
// surface, so every point lies on it and every path is the straight line).
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;
        static readonly string[] areaNames = { "Walkable", "Not Walkable", "Jump" };

        public static int GetAreaFromName(string areaName) => System.Array.IndexOf(areaNames, areaName);

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
    }
}
