// Stand-in for Unity's UnityEngine.Rigidbody2D (engine: not rebuilt): a body moved for real by Physics2D each fixed
// step from its velocity, the forces and torques added to it, gravity and drag.
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        float? inertiaOverride;
        internal Vector2 force;
        internal float torque;

        internal Rigidbody2D() => Physics2D.Ensure();

        public RigidbodyConstraints2D constraints { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        /// Degrees per second about the z axis.
        public float angularVelocity { get; set; }
        public Vector2 position => transform.position;

        /// Moment of inertia from the body's first collider (solid disc or box), 1 without one, unless set.
        public float inertia
        {
            get
            {
                if (inertiaOverride.HasValue) return inertiaOverride.Value;
                Collider2D collider = GetComponent<Collider2D>();
                return collider != null ? collider.Inertia(mass) : 1f;
            }
            set => inertiaOverride = value;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        /// Torque about the z axis; an impulse changes the angular velocity at once.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / inertia * Mathf.Rad2Deg;
            else this.torque += torque;
        }

        /// One semi-implicit Euler step: forces and gravity change the velocity, which moves the transform.
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += (force / mass + Physics2D.gravity * gravityScale) * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity += torque / inertia * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            force = Vector2.zero;
            torque = 0f;

            Vector2 move = velocity * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) { move.x = 0f; velocity = new Vector2(0f, velocity.y); }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) { move.y = 0f; velocity = new Vector2(velocity.x, 0f); }
            transform.position += (Vector3)move;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
            else if (angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt, Space.World);
        }
    }
}
