// Engine stand-in: a camera that renders nothing but projects points from its transform and settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2 }
    public enum DepthTextureMode { None = 0 }
    public enum RenderingPath { UsePlayerSettings = -1, Forward = 1 }

    public class Camera : Behaviour
    {
        float m_FieldOfView = 60f, m_Near = 0.3f, m_Far = 1000f, m_OrthoSize = 5f, m_Aspect = -1f, m_Depth;
        bool m_Orthographic;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        int m_CullingMask = -1;
        CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        Color m_Background = new Color(0.19f, 0.3f, 0.47f, 0f);
        RenderTexture m_Target;
        Shader m_Replacement;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthoSize; } set { m_OrthoSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_Background; } set { m_Background = value; } }
        public RenderTexture targetTexture { get { return m_Target; } set { m_Target = value; } }
        public bool useOcclusionCulling { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool hdr { get; set; }

        /// <summary>Width over height: the value set, else that of the pixel rect.</summary>
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f); }
            set { m_Aspect = value; }
        }

        int TargetWidth { get { return m_Target != null ? m_Target.width : Screen.width; } }
        int TargetHeight { get { return m_Target != null ? m_Target.height : Screen.height; } }
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
            set { m_Rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }
        public int pixelWidth { get { return Mathf.RoundToInt(m_Rect.width * TargetWidth); } }
        public int pixelHeight { get { return Mathf.RoundToInt(m_Rect.height * TargetHeight); } }

        /// <summary>The enabled camera on an active object tagged MainCamera, if any.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (o is Camera c && c.isActiveAndEnabled) list.Add(c);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Render does nothing in this stub, while Unity renders the camera once on demand into its
        /// target.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// The replacement tag is ignored in this stub. Unity uses that tag to choose which shaders
        /// the replacement shader stands in for. Here the shader is only stored, and nothing draws
        /// with it.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { m_Replacement = shader; }

        // ---- projection: the camera looks down its transform's +z ----
        Vector3 Position { get { return transform != null ? transform.position : Vector3.zero; } }
        Quaternion Rotation { get { return transform != null ? transform.rotation : Quaternion.identity; } }
        float TanHalfFov { get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Camera space (x right, y up, z forward) to viewport (0..1), z kept.</summary>
        Vector3 CameraToViewport(Vector3 c)
        {
            float sx, sy;
            if (m_Orthographic) { sy = m_OrthoSize; sx = m_OrthoSize * aspect; }
            else
            {
                float z = Mathf.Abs(c.z) < 1e-6f ? 1e-6f : c.z;
                sy = z * TanHalfFov; sx = sy * aspect;
            }
            return new Vector3(0.5f + 0.5f * c.x / sx, 0.5f + 0.5f * c.y / sy, c.z);
        }
        Vector3 ViewportToCamera(Vector3 v)
        {
            float sx, sy;
            if (m_Orthographic) { sy = m_OrthoSize; sx = m_OrthoSize * aspect; }
            else { sy = v.z * TanHalfFov; sx = sy * aspect; }
            return new Vector3((v.x - 0.5f) * 2f * sx, (v.y - 0.5f) * 2f * sy, v.z);
        }
        Vector3 WorldToCamera(Vector3 p) { return Quaternion.Inverse(Rotation) * (p - Position); }
        Vector3 CameraToWorld(Vector3 c) { return Position + Rotation * c; }

        public Vector3 WorldToViewportPoint(Vector3 position) { return CameraToViewport(WorldToCamera(position)); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return CameraToWorld(ViewportToCamera(position)); }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>World to camera space as Unity gives it (right-handed: the camera looks down -z).</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(Position, Rotation, Vector3.one).inverse; }
        }

        /// <summary>An OpenGL-style projection from the current settings.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.zero;
                float n = m_Near, f = m_Far;
                if (m_Orthographic)
                {
                    m.m00 = 1f / (m_OrthoSize * aspect); m.m11 = 1f / m_OrthoSize;
                    m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
                }
                else
                {
                    float t = 1f / TanHalfFov;
                    m.m00 = t / aspect; m.m11 = t;
                    m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
                }
                return m;
            }
        }
    }
}
