/*
 * Renders the current shadow casters into a small render texture through a hidden orthographic
 * camera with a replacement shader, then publishes that texture, a matching view-projection matrix
 * and a shadow colour as shader globals so receiving materials can project the shadow. The class
 * is a singleton held in ms_kSig. Create must run before AddCaster or RenderShadow because both
 * use the camera it builds. Casters are added to a set; each RenderShadow call filters them by
 * distance and view, fits the camera around them and either only clears the texture while refill
 * time accumulates or renders the casters once fully filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class RTShadowManager
{
    public const string PROJECT_SHADOW_MATRIX_NAME = "g_matProjShadow";
    public const string PROJECT_SHADOW_TEXTURE_NAME = "g_texProjShadow";
    private const string PROJECT_SHADOW_COLOR = "g_colorProjectShadow";
    public const string RECEIVE_PROJECT_SHADOW_TAG = "ReceiveProjectShadow";

    public static RTShadowManager ms_kSig;

    private RenderTexture m_kTexRT;
    private Vector3 m_vec3CastDir;
    private HashSet<Collider> m_hsCastGO;
    private GameObject m_kMainGO;
    private float m_fMaxCastRadius;
    private List<Collider> m_listRealCastGO;
    private Camera m_kRenderShadowCamera;
    private Transform m_kCameraTRS;
    private Shader m_kRenderShadowShader;
    
    //当RT内容变化，是否需要fillrate为全屏幕
    private bool    m_bFullFill;
    //两次内容的Refill动作之间的时间
    private float   m_fRefillTick;
    private float   m_fRefillTime = 0.3f;
 
    public RTShadowManager()
    {
        // ms_kSig keeps the first instance; later ones log a warning and return before their
        // collections are created.
        if (ms_kSig != null)
        {
            GLogger.LogWarning("This is a singlon: " + this.ToString());
            return;
        }

        ms_kSig = this;
		
        m_bFullFill = false;
        m_hsCastGO = new HashSet<Collider>();
        m_listRealCastGO = new List<Collider>();
        m_fMaxCastRadius = 100;

        // Sets a default grey shadow colour globally before any texture exists; SetShadowColor
        // overrides it.
        Shader.SetGlobalColor(PROJECT_SHADOW_COLOR, new Color(0.65f, 0.65f, 0.65f));
    }

    public void Create(int iRTWidth, int iRTHeight)
    {
        // The old texture and camera are destroyed first, so calling Create again resizes the
        // target instead of leaking the previous one.
        if (m_kTexRT != null)
        {
            m_kTexRT.Release();
            GameObject.Destroy(m_kTexRT);
            m_kTexRT = null;
        }

        if (m_kRenderShadowCamera != null)
        {
            GameObject.Destroy(m_kRenderShadowCamera.gameObject);
            m_kRenderShadowCamera = null;
        }
        
        m_kTexRT = new RenderTexture(iRTWidth, iRTHeight, 16);
        m_kTexRT.anisoLevel = 0;
        m_kTexRT.antiAliasing = 1;
        m_kTexRT.filterMode = FilterMode.Bilinear;
        m_kTexRT.wrapMode = TextureWrapMode.Clamp;
        m_kTexRT.format = RenderTextureFormat.ARGB32;
        m_kTexRT.autoGenerateMips = false;
        m_kTexRT.Create();
        GameObject.DontDestroyOnLoad(m_kTexRT);

        GameObject kCameraGO = new GameObject();
        kCameraGO.SetActive(false);
        GameObject.DontDestroyOnLoad(kCameraGO);

        m_kRenderShadowCamera = kCameraGO.AddComponent<Camera>();
        m_kRenderShadowCamera.name = "Project Shadow Camera";
        // The camera stays disabled so it only draws when Render is called explicitly; cullingMask
        // 0 means the first Render only clears to white.
        m_kRenderShadowCamera.enabled = false;
        m_kRenderShadowCamera.cullingMask = 0;
        m_kRenderShadowCamera.orthographic = true;
        m_kRenderShadowCamera.clearFlags = CameraClearFlags.SolidColor;
        m_kRenderShadowCamera.backgroundColor = Color.white;
        m_kRenderShadowCamera.nearClipPlane = 0.1f;
        m_kRenderShadowCamera.farClipPlane = 100;
        m_kRenderShadowCamera.aspect = 1.0f;
        m_kRenderShadowCamera.useOcclusionCulling = false;
        m_kRenderShadowCamera.depthTextureMode = DepthTextureMode.None;
        m_kRenderShadowCamera.renderingPath = RenderingPath.Forward;
        m_kRenderShadowCamera.targetTexture = m_kTexRT;

        m_kCameraTRS = m_kRenderShadowCamera.transform;

        m_kRenderShadowShader = Shaders.Find("Custom/Environment/Shadow/ShadowDepthTexture");
        // A null tag makes the replacement shader draw every object the camera sees, whatever its
        // own material.
        m_kRenderShadowCamera.SetReplacementShader(m_kRenderShadowShader, null);

        // This first render clears the whole new texture to the white background before any shader
        // samples it.
        m_kRenderShadowCamera.Render();

        Shader.SetGlobalTexture(PROJECT_SHADOW_TEXTURE_NAME, m_kTexRT);

        // Drawing into a rectangle inset by one pixel leaves the outer border white from the
        // full-size clear, so with Clamp wrap, lookups outside the projection read white. For a
        // 256x256 target the rect is (1,1,254,254).
        Rect kRect = new Rect(1, 1, m_kTexRT.width - 2, m_kTexRT.height - 2);
        m_kRenderShadowCamera.pixelRect = kRect;
        m_bFullFill = true;
    }

    public RenderTexture renderTexture
    {
        get { return m_kTexRT; }
    }

    public void Release()
    {
        if (m_kTexRT != null)
        {
            m_kTexRT.Release();
            GameObject.Destroy(m_kTexRT);
            m_kTexRT = null;
        }
        
        if (m_kRenderShadowCamera != null)
        {
            GameObject.Destroy(m_kRenderShadowCamera.gameObject);
            m_kRenderShadowCamera = null;
        }

        m_kCameraTRS = null;
        m_kRenderShadowShader = null;

        ClearCaster();

        // Clearing ms_kSig lets a new instance register through the constructor.
        ms_kSig = null;
    }

    public void SetShadowColor(Color kColor)
    {
        Shader.SetGlobalColor(PROJECT_SHADOW_COLOR, kColor);
    }

    public void SetCastDir(Vector3 vec3CastDir)
    {
        m_vec3CastDir = vec3CastDir;
        // Normalized so the camera offset of 20 units in RenderShadow is a real distance; a zero
        // vector stays zero.
        m_vec3CastDir.Normalize();
    }

    public void AddCaster(Collider kGO)
    {
        // The HashSet ignores duplicates, so re-adding a collider changes nothing and never
        // repeats the sizing below.
        m_hsCastGO.Add(kGO);
        if (m_hsCastGO.Count == 1)
        {
            Vector3 kExtend, center;
            CommonUtil.GetColliderExtendAndCenter(kGO, out center, out kExtend);
            // On a zero extent the method returns early, but the collider stays in the set.
            if (kExtend == Vector3.zero)
            {
                GLogger.LogWarning("Invalid collider: " + kGO.name);
                return;
            }

            float fMaxExtend = Mathf.Max(kExtend.x, kExtend.y);
            fMaxExtend = Mathf.Max(fMaxExtend, kExtend.z);
            // Size is twice the largest extent; extents (0.5, 1, 0.4) give orthographicSize 2. The
            // single-caster path in RenderShadow reuses this value.
            m_kRenderShadowCamera.orthographicSize = fMaxExtend*2;

            m_kRenderShadowCamera.cullingMask = (1 << LayerMask.NameToLayer("MainRole")) | (1 << LayerMask.NameToLayer("Actor"));
        }
    }

    public void RemoveCaster(Collider kGO)
    {
        m_hsCastGO.Remove(kGO);
    }

    public void SetMainCaster(GameObject kGO)
    {
        m_kMainGO = kGO;
    }

    public float maxCastRadius
    {
        get { return m_fMaxCastRadius; }
        set { m_fMaxCastRadius = value; }
    }

    public void ClearCaster()
    {
        m_hsCastGO.Clear();
    }

    protected void EvaluateRealCasts()
    {
        // Rebuilt on every call from m_hsCastGO; ComputeTargetBounds reads only this filtered
        // list.
        m_listRealCastGO.Clear();

        Collider kGO;
        float fMaxRaduis2;
        // Squaring float.MaxValue would give infinity, so the limit is clamped. With radius 100
        // the limit is 10000, and a caster 120 units away (14400) is skipped.
        if (m_fMaxCastRadius < float.MaxValue)
            fMaxRaduis2 = m_fMaxCastRadius*m_fMaxCastRadius;
        else
            fMaxRaduis2 = float.MaxValue;

        float fDist2;
        Vector3 v3DeltaPos;

        Camera kMainCamera = Camera.main;
        HashSet<Collider>.Enumerator it = m_hsCastGO.GetEnumerator();
        while (it.MoveNext())
        {
            kGO = it.Current;
            // Unity's null comparison also drops colliders whose objects were destroyed while
            // still in the set.
            if (kGO == null)
                continue;

            if (m_kMainGO != null)
            {
                if (kGO.gameObject == m_kMainGO)
                {
                    // The main caster is kept without the distance or frustum test.
                    m_listRealCastGO.Add(kGO);
                    continue;
                }
                else
                {
                    v3DeltaPos = kGO.transform.position - m_kMainGO.transform.position;
                    fDist2 = v3DeltaPos.sqrMagnitude;
                    if (fDist2 > fMaxRaduis2)
                        continue;
                }
            }
           
            // Without a main caster only this frustum test against Camera.main applies.
            if (CommonUtil.IsObjectInViewFrustum(kMainCamera, kGO))
                m_listRealCastGO.Add(kGO);
        }
    }

    protected Bounds ComputeTargetBounds()
    {
        Bounds kTotalBounds = new Bounds(Vector3.zero, Vector3.zero);
        Bounds kGOBounds = new Bounds(Vector3.zero, Vector3.zero);

        Collider kGO;
        int iIndex;

        int iCastLayers = 0;
        int iInitedCount = 0;
        for (iIndex = 0; iIndex < m_listRealCastGO.Count; ++iIndex)
        {
            kGO = m_listRealCastGO[iIndex];
            iCastLayers |= (1 << kGO.gameObject.layer);

            // A disabled collider reports empty bounds, so it is switched on just long enough to
            // read them and then switched off again.
            if (kGO.enabled)
                kGOBounds = kGO.bounds;
            else
            {
                kGO.enabled = true;
                kGOBounds = kGO.bounds;
                kGO.enabled = false;
            }
            // The first bounds are copied rather than encapsulated so the zero bounds at the
            // origin are not merged in.
            if (iInitedCount == 0)
                kTotalBounds = kGOBounds;
            else
                kTotalBounds.Encapsulate(kGOBounds);

            ++iInitedCount;
        }
        // The camera draws only the layers of the casters that passed filtering; layers 8 and 9
        // give mask 0x300. An empty list gives mask 0 and zero bounds.
        m_kRenderShadowCamera.cullingMask = iCastLayers;

        return kTotalBounds;
    }

    public void ResetFullFill()
    {
        if (m_kTexRT != null)
        {
            m_bFullFill = false;

            // Full-size rect so the following clears also reset the one-pixel border.
            Rect kRect = new Rect(0, 0, m_kTexRT.width, m_kTexRT.height);
            m_kRenderShadowCamera.pixelRect = kRect;
            m_fRefillTick = 0.0f;
        }
    }

    public void RenderShadow()
    {
        // With no casters the camera renders with an empty mask, which only clears the texture to
        // white.
        if (m_hsCastGO.Count == 0)
        {
            m_kRenderShadowCamera.cullingMask = 0;
            m_kRenderShadowCamera.Render();
            return;
        }

        // If the texture's contents were lost, the refill sequence restarts from a full clear.
        if (!m_kTexRT.IsCreated())
            ResetFullFill();

        EvaluateRealCasts();
		
        Vector3 kBeginPos;
        Vector3 kRefPos;

        if (m_hsCastGO.Count > 1)
        {
            Bounds kBoundsCombine = ComputeTargetBounds();
            kRefPos = kBoundsCombine.center;
            // The camera sits 20 units back along the cast direction, inside the 0.1 to 100 clip
            // range.
            kBeginPos = kRefPos - m_vec3CastDir * 20;

            m_kCameraTRS.position = kBeginPos;
            m_kCameraTRS.LookAt(kBoundsCombine.center);

            float fHorizonalDiagonal = Mathf.Sqrt(4 * kBoundsCombine.extents.x * kBoundsCombine.extents.x + 4 * kBoundsCombine.extents.z * kBoundsCombine.extents.z);
            float fTotalDiagonal = Mathf.Sqrt(fHorizonalDiagonal * fHorizonalDiagonal + 4 * kBoundsCombine.extents.y * kBoundsCombine.extents.y);
            // Half the bounds' full 3D diagonal, so the box fits in any view direction. Extents
            // (1,1,1) give a horizontal diagonal of 2.83, a total of 3.46 and a size of 1.73.
            float fOrthographicSize = fTotalDiagonal * 0.5f;
            m_kRenderShadowCamera.orthographicSize = fOrthographicSize;
        }
        else
        {
            HashSet<Collider>.Enumerator it = m_hsCastGO.GetEnumerator();
            it.MoveNext();
            Collider kCollider = it.Current;
            // Uses the set's only element; a destroyed collider just clears the texture.
            if (kCollider == null)
            {
                it.Dispose();
                m_kRenderShadowCamera.cullingMask = 0;
                m_kRenderShadowCamera.Render();
                return;
            }
            Vector3 kCenter, kExtend;
            CommonUtil.GetColliderExtendAndCenter(kCollider, out kCenter, out kExtend);
            
            Transform kTRS = it.Current.transform;
            it.Dispose();

            kRefPos = kTRS.position;
            // Aims at the transform position raised by the extent scaled by lossyScale.y. This
            // branch keeps the cullingMask and orthographicSize set earlier by AddCaster or a
            // previous multi-caster frame.
            kRefPos.y += kExtend.y * kTRS.lossyScale.y;
            kBeginPos = kRefPos - m_vec3CastDir * 20;

            m_kCameraTRS.position = kBeginPos;
            m_kCameraTRS.LookAt(kRefPos);
        }

        // Built from the same eye, target, size and clip planes as the camera, so shaders can map
        // world positions into the shadow texture.
        Matrix4x4 kLookAtMatrix = CommonUtil.MatrixLookAtLH(kBeginPos, kRefPos, Vector3.up);

        // orthographicSize is half the view height, so it is doubled; width follows from aspect 1.
        float fOrthographicSizeY = m_kRenderShadowCamera.orthographicSize * 2;
        float fOrthographicSizeX = fOrthographicSizeY * m_kRenderShadowCamera.aspect;
        Matrix4x4 kOrthoMatrix = CommonUtil.MatrixOrthoLH(fOrthographicSizeX, fOrthographicSizeY, m_kRenderShadowCamera.nearClipPlane, m_kRenderShadowCamera.farClipPlane);

        Matrix4x4 kViewProjMatrix = kLookAtMatrix * kOrthoMatrix;
        kViewProjMatrix = kViewProjMatrix.transpose;

        Shader.SetGlobalMatrix(PROJECT_SHADOW_MATRIX_NAME, kViewProjMatrix);

        // While refilling, each frame only clears the texture with an empty mask; the real casters
        // are not drawn until enough time has passed.
        if (!m_bFullFill)
        {
            //每帧先做一个最简单的clear
            int iSaveCullingmask = m_kRenderShadowCamera.cullingMask;

            m_kRenderShadowCamera.cullingMask = 0;
            m_kRenderShadowCamera.Render();

            m_kRenderShadowCamera.cullingMask = iSaveCullingmask;

            float fDeltaTime = Time.deltaTime;
            if (fDeltaTime > 0.1f)
            {
                // Each frame adds at most 0.1 s, so the 0.3 s wait lasts at least three frames
                // even after a long stall.
                fDeltaTime = 0.1f;
            }
            m_fRefillTick += fDeltaTime;
            //当间隔够久之后就完成当帧所有真正物件的绘制
            if (m_fRefillTick >= m_fRefillTime)
            {
                // Switching to the inset rect here takes effect from the next call, when the else
                // branch draws the casters.
                Rect kRect = new Rect(1, 1, m_kTexRT.width - 2, m_kTexRT.height - 2);
                m_kRenderShadowCamera.pixelRect = kRect;
                m_bFullFill = true;
            }
        }
        else
        {
            m_kRenderShadowCamera.Render();
        }
    }
}
