// Engine stand-in: immediate drawing (GL, Gizmos, Graphics) and batching calls that draw nothing; the
// gizmos that the editor's scene view draws are noted as text while the host draws them.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Immediate drawing (GL) and batching calls do nothing in this stub. Gizmo shapes are kept as
    /// text, with each point passed through matrix and the current colour appended, but only
    /// between Begin and End. Frustum planes and the plane-box test are computed.
    /// </summary>
    public static class GL
    {
        public const int QUADS = 7, LINES = 1;
        public static bool wireframe { get; set; }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void MultiTexCoord2(int unit, float x, float y) { }
    }

    /// <summary>The scene view's drawing: while the host draws the gizmos (EngineHost.DrawGizmos) each shape is noted.</summary>
    public static class Gizmos
    {
        static List<string> s_Drawn;

        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { Note("Line " + At(from) + " " + At(to)); }
        public static void DrawRay(Vector3 from, Vector3 direction) { Note("Ray " + At(from) + " " + At(from + direction)); }
        public static void DrawCube(Vector3 center, Vector3 size) { Note("Cube " + At(center) + " " + size); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Note("WireCube " + At(center) + " " + size); }
        public static void DrawSphere(Vector3 center, float radius) { Note("Sphere " + At(center) + " " + radius.ToString(CultureInfo.InvariantCulture)); }
        public static void DrawWireSphere(Vector3 center, float radius) { Note("WireSphere " + At(center) + " " + radius.ToString(CultureInfo.InvariantCulture)); }

        static string At(Vector3 p) { return matrix.MultiplyPoint(p).ToString(); }
        static void Note(string shape) { if (s_Drawn != null) s_Drawn.Add(shape + " " + color); }

        internal static void Begin() { s_Drawn = new List<string>(); }
        internal static List<string> End() { List<string> drawn = s_Drawn; s_Drawn = null; return drawn; }
        internal static void Reset() { s_Drawn = null; color = Color.white; matrix = Matrix4x4.identity; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit copies nothing in this stub, while Unity renders source into dest through the
        /// material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Combine does nothing here, while Unity merges the static meshes for batching.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes (left, right, bottom, top, near, far) of the camera's frustum, normals inwards.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
            var planes = new Plane[6];
            for (int i = 0; i < 6; i++)
            {
                Vector4 row = m.GetRow(i / 2), w = m.GetRow(3);
                Vector4 p = i % 2 == 0 ? w + row : w - row;
                var n = new Vector3(p.x, p.y, p.z);
                float len = n.magnitude;
                planes[i] = len > 0f ? new Plane(n / len, p.w / len) : new Plane(Vector3.up, 0f);
            }
            return planes;
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (p.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }
}
