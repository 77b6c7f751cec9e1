// Engine stand-in: physics queries over a world with nothing to hit.
namespace UnityEngine
{
    /// <summary>Never made: nothing collides here (scripts only declare handlers that take it).</summary>
    public class Collision { }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        internal Collider m_Collider;
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public static class Physics
    {
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5) { return new RaycastHit[0]; }
    }
}
