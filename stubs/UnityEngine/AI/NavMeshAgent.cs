// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (engine: not rebuilt; a script so the frame loop moves it: each
// frame it walks straight toward its destination at its speed and, with updateRotation, turns toward where it goes).
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        bool hasPath;
        Vector3 target;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public bool updateRotation { get; set; } = true;
        public bool isOnNavMesh => isActiveAndEnabled;

        /// Without a path, the agent's own position.
        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            this.target = target;
            hasPath = true;
            return true;
        }

        /// Moves the agent at once and drops its path.
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        void Update()
        {
            if (!hasPath) return;
            Vector3 toTarget = target - transform.position, flat = new Vector3(toTarget.x, 0f, toTarget.z);
            float distance = toTarget.magnitude, step = speed * Time.deltaTime;
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                Quaternion look = Quaternion.LookRotation(flat);
                float angle = 2f * Mathf.Acos(Mathf.Min(1f, Mathf.Abs(Quaternion.Dot(transform.rotation, look)))) * Mathf.Rad2Deg;
                transform.rotation = angle < 1e-3f ? look : Quaternion.Slerp(transform.rotation, look, angularSpeed * Time.deltaTime / angle);
            }
            transform.position = distance <= step ? target : transform.position + toTarget * (step / distance);
        }
    }
}
