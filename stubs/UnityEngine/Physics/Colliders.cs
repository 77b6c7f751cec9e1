// Engine stand-in: colliders keep their shape and report world bounds; nothing collides.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        /// <summary>The shape's box in local space (before the transform).</summary>
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        /// <summary>The world box around the shape; empty while disabled or inactive, as in Unity.</summary>
        public Bounds bounds
        {
            get
            {
                if (!m_Enabled || gameObject == null || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds local = LocalBounds;
                Vector3 c = m.MultiplyPoint3x4(local.center), e = local.extents;
                var ext = new Vector3(
                    Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
                    Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
                    Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
                return new Bounds(c, ext * 2f);
            }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The sphere is boxed here as a cube of its diameter, so a rotated sphere gets world
        /// bounds up to about 1.73 times the radius per side. Unity's sphere bounds are the centre
        /// plus or minus the scaled radius, whatever the rotation.
        /// </summary>
        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * (radius * 2f)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>Along y (the capsule's default direction).</summary>
        public float height { get; set; } = 2f;
        internal override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); } }
    }
}
