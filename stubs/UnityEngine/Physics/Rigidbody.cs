// Engine stand-in: a rigidbody that keeps its settings; nothing is simulated.
namespace UnityEngine
{
    public enum CollisionDetectionMode { Continuous = 1 }
    public enum RigidbodyInterpolation { None = 0 }

    /// <summary>
    /// Settings are only stored; unlike Unity, nothing moves, falls or collides.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
    }
}
