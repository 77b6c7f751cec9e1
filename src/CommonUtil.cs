/*
 * Static helpers on Unity objects: a collider frustum test, look-at, orthographic and perspective
 * matrices, a colour matrix, shader swaps, static batching, collider extents and GL immediate-mode
 * drawing. StaticCombineMesh walks the tree with IzNodeTraveler.TravelNodeStep and hands each
 * chosen subtree to ForStaticCombineMesh. ForStaticCombineMesh groups renderers by material name
 * in a dictionary shared across those calls, and batching runs only once every subtree is grouped.
 * The matrix builders keep no state; the only shared field is navMeshpath.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 
/// 公共工具类
/// 
/// </summary>
public class CommonUtil
{
    /// <summary>
    /// One instance shared by every caller, so each path computed into it replaces the previous
    /// one.
    /// </summary>
    public static UnityEngine.AI.NavMeshPath navMeshpath = new UnityEngine.AI.NavMeshPath();

    /// <summary>
    /// 碰撞体在当前摄像机
    /// </summary>
    public static bool IsObjectInViewFrustum(Camera kCamera, Collider kCld)
    {
        if (kCld == null)
            return false;

        // A disabled collider reports empty bounds, so it is enabled just long enough to read
        // them, and both return paths switch it back off.
        bool bCldEnable = false;
        if (kCld.enabled == false)
        {
            bCldEnable = true;
            kCld.enabled = true;
        }

        Plane[] arrPlanes = GeometryUtility.CalculateFrustumPlanes(kCamera);
        // The world-space AABB is what gets tested, so partial overlap, or an AABB larger than a
        // rotated collider, still counts as visible.
        if (GeometryUtility.TestPlanesAABB(arrPlanes, kCld.bounds) == true)
        {
            if (bCldEnable)
                kCld.enabled = false;
            return true;
        }
        else
        {
            if (bCldEnable)
                kCld.enabled = false;
            return false;
        }
    }

    /// <summary>
    /// 构建一个左手系LookAt矩阵
    /// </summary>
    public static Matrix4x4 MatrixLookAtLH(Vector3 vec3Eye, Vector3 vec3LookAt, Vector3 vec3Up)
    {
        // vec3Up must not be parallel to the view direction, or the cross product is zero and
        // Normalize leaves a zero X axis.
        vec3Up.Normalize();

        Matrix4x4 kMat4x4;
        Vector3 vec3ZAxis = vec3LookAt - vec3Eye;
        vec3ZAxis.Normalize();
        Vector3 vec3XAxis = Vector3.Cross(vec3Up, vec3ZAxis);
        vec3XAxis.Normalize();
        Vector3 vec3YAxis = Vector3.Cross(vec3ZAxis, vec3XAxis);

        kMat4x4.m00 = vec3XAxis.x; kMat4x4.m01 = vec3YAxis.x; kMat4x4.m02 = vec3ZAxis.x; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = vec3XAxis.y; kMat4x4.m11 = vec3YAxis.y; kMat4x4.m12 = vec3ZAxis.y; kMat4x4.m13 = 0.0f;
        kMat4x4.m20 = vec3XAxis.z; kMat4x4.m21 = vec3YAxis.z; kMat4x4.m22 = vec3ZAxis.z; kMat4x4.m23 = 0.0f;
        // Translation sits in row 3, so a point taken as a row vector gets its offset from the eye
        // along each axis: eye (0,0,-10), target at the origin and up (0,1,0) give X (1,0,0), Y
        // (0,1,0), Z (0,0,1) and m32 = 10, which puts the origin at depth 10.
        kMat4x4.m30 = -Vector3.Dot(vec3XAxis, vec3Eye);
        kMat4x4.m31 = -Vector3.Dot(vec3YAxis, vec3Eye);
        kMat4x4.m32 = -Vector3.Dot(vec3ZAxis, vec3Eye);
        kMat4x4.m33 = 1.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建一个右手系LookAt矩阵
    /// </summary>
    public static Matrix4x4 MatrixLookAtRH(Vector3 vec3Eye, Vector3 vec3LookAt, Vector3 vec3Up)
    {
        vec3Up.Normalize();

        Matrix4x4 kMat4x4;
        // Z points from the target back to the eye, so the view looks down -Z: the same inputs
        // give Z (0,0,-1), X (-1,0,0) and m32 = -10.
        Vector3 vec3ZAxis = vec3Eye - vec3LookAt;
        vec3ZAxis.Normalize();
        Vector3 vec3XAxis = Vector3.Cross(vec3Up, vec3ZAxis);
        vec3XAxis.Normalize();
        Vector3 vec3YAxis = Vector3.Cross(vec3ZAxis, vec3XAxis);

        kMat4x4.m00 = vec3XAxis.x; kMat4x4.m01 = vec3YAxis.x; kMat4x4.m02 = vec3ZAxis.x; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = vec3XAxis.y; kMat4x4.m11 = vec3YAxis.y; kMat4x4.m12 = vec3ZAxis.y; kMat4x4.m13 = 0.0f;
        kMat4x4.m20 = vec3XAxis.z; kMat4x4.m21 = vec3YAxis.z; kMat4x4.m22 = vec3ZAxis.z; kMat4x4.m23 = 0.0f;
        kMat4x4.m30 = -Vector3.Dot(vec3XAxis, vec3Eye);
        kMat4x4.m31 = -Vector3.Dot(vec3YAxis, vec3Eye);
        kMat4x4.m32 = -Vector3.Dot(vec3ZAxis, vec3Eye);
        kMat4x4.m33 = 1.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建一个左手系正交矩阵
    /// </summary>
    public static Matrix4x4 MatrixOrthoLH(float fWidth, float fHeight, float fNear, float fFar)
    {
        Matrix4x4 kMat4x4;

        // Depth from fNear to fFar maps to 0..1: width 10, near 1 and far 11 give m00 = 0.2, m22 =
        // 0.1 and m32 = -0.1, so z = 1 gives 0 and z = 11 gives 1. Equal near and far divide by
        // zero.
        kMat4x4.m00 = 2.0f / fWidth; kMat4x4.m01 = 0.0f; kMat4x4.m02 = 0.0f; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = 0.0f; kMat4x4.m11 = 2.0f / fHeight; kMat4x4.m12 = 0.0f; kMat4x4.m13 = 0.0f;
        kMat4x4.m20 = 0.0f; kMat4x4.m21 = 0.0f; kMat4x4.m22 = 1.0f / (fFar - fNear); kMat4x4.m23 = 0.0f;
        kMat4x4.m30 = 0.0f; kMat4x4.m31 = 0.0f; kMat4x4.m32 = fNear / (fNear - fFar); kMat4x4.m33 = 1.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建一个右手系正交矩阵
    /// </summary>
    public static Matrix4x4 MatrixOrthoRH(float fWidth, float fHeight, float fNear, float fFar)
    {
        Matrix4x4 kMat4x4;

        kMat4x4.m00 = 2.0f / fWidth; kMat4x4.m01 = 0.0f; kMat4x4.m02 = 0.0f; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = 0.0f; kMat4x4.m11 = 2.0f / fHeight; kMat4x4.m12 = 0.0f; kMat4x4.m13 = 0.0f;
        // Both depth terms divide by fNear - fFar, so z = -fNear maps to 0 and z = -fFar to 1:
        // near 1 and far 11 give m22 = m32 = -0.1.
        kMat4x4.m20 = 0.0f; kMat4x4.m21 = 0.0f; kMat4x4.m22 = 1.0f / (fNear - fFar); kMat4x4.m23 = 0.0f;
        kMat4x4.m30 = 0.0f; kMat4x4.m31 = 0.0f; kMat4x4.m32 = fNear / (fNear - fFar); kMat4x4.m33 = 1.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建一个左手系透视矩阵
    /// </summary>
    public static Matrix4x4 MatrixPerspectiveFovLH(float fFov, float fAspect, float fNear, float fFar)
    {
        Matrix4x4 kMat4x4;

        float h = 0.017453292f * fFov;
        float yScale = 1.0f / Mathf.Tan(h * 0.5f);
        float xScale = yScale / fAspect;

        kMat4x4.m00 = xScale; kMat4x4.m01 = 0.0f; kMat4x4.m02 = 0.0f; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = 0.0f; kMat4x4.m11 = yScale; kMat4x4.m12 = 0.0f; kMat4x4.m13 = 0.0f;
        // m23 = 1 copies z into w, and after the divide depth runs from 0 at fNear to 1 at fFar:
        // near 1 and far 101 give m22 = 1.01 and m32 = -1.01, so z = 101 yields (102.01 - 1.01) /
        // 101 = 1.
        kMat4x4.m20 = 0.0f; kMat4x4.m21 = 0.0f; kMat4x4.m22 = fFar / (fFar - fNear); kMat4x4.m23 = 1.0f;
        kMat4x4.m30 = 0.0f; kMat4x4.m31 = 0.0f; kMat4x4.m32 = -fNear * fFar / (fFar - fNear); kMat4x4.m33 = 0.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建一个右手系透视矩阵
    /// </summary>
    public static Matrix4x4 MatrixPerspectiveFovRH(float fFov, float fAspect, float fNear, float fFar)
    {
        Matrix4x4 kMat4x4;

        float h = 0.017453292f * fFov;
        float yScale = 1.0f / Mathf.Tan(h * 0.5f);
        float xScale = yScale / fAspect;

        kMat4x4.m00 = xScale; kMat4x4.m01 = 0.0f; kMat4x4.m02 = 0.0f; kMat4x4.m03 = 0.0f;
        kMat4x4.m10 = 0.0f; kMat4x4.m11 = yScale; kMat4x4.m12 = 0.0f; kMat4x4.m13 = 0.0f;
        // m23 = -1 puts -z into w, so z = -fNear maps to 0 and z = -fFar to 1 after the divide.
        kMat4x4.m20 = 0.0f; kMat4x4.m21 = 0.0f; kMat4x4.m22 = fFar / (fNear - fFar); kMat4x4.m23 = -1.0f;
        kMat4x4.m30 = 0.0f; kMat4x4.m31 = 0.0f; kMat4x4.m32 = fNear * fFar / (fNear - fFar); kMat4x4.m33 = 0.0f;

        return kMat4x4;
    }

    /// <summary>
    /// 构建色度蜕化矩阵
    /// </summary>
    public static Matrix4x4 GenerateYIQColorMatrix(float h, float s, float v)
    {
        Matrix4x4 _mat = Matrix4x4.zero;
        float a = h * Mathf.PI / 180, u = v * s * Mathf.Cos(a), w = v * s * Mathf.Sin(a);
        // With the colour as a row vector, column j gives output channel j. s = 0 zeroes u and w,
        // so every column holds 0.299v, 0.587v, 0.114v and all channels get one weighted sum. h =
        // 0 with s = v = 1 gives nearly the identity, with m02 and m12 at -0.001.
        _mat.m00 = 0.299f * v + 0.701f * u + 0.168f * w;
        _mat.m10 = 0.587f * v - 0.587f * u + 0.330f * w;
        _mat.m20 = 0.114f * v - 0.114f * u - 0.497f * w;
        _mat.m01 = 0.299f * v - 0.299f * u - 0.328f * w;
        _mat.m11 = 0.587f * v + 0.413f * u + 0.035f * w;
        _mat.m21 = 0.114f * v - 0.114f * u + 0.292f * w;
        _mat.m02 = 0.299f * v - 0.300f * u + 1.250f * w;
        _mat.m12 = 0.587f * v - 0.588f * u - 1.050f * w;
        _mat.m22 = 0.114f * v + 0.886f * u - 0.203f * w;
        return _mat;
    }

    /// <summary>
    /// 替换Shader
    /// </summary>
    public static void ReplaceShader(GameObject kRootGO, string strOldShaderName, string strNewShaderName)
    {
        //展开
        Renderer[] arrRender = kRootGO.GetComponentsInChildren<Renderer>(true);

        //查找替换的Shader
        Shader kNewShader = Shaders.Find(strNewShaderName);
        if (kNewShader == null)
            return;

        // Inactive children are included, and a missing new shader changes nothing. Reading
        // .material gives each renderer its own material copy, so renderers that shared a material
        // stop sharing it, and only the first material slot changes.
        for (int i = 0; i < arrRender.Length; i++)
        {
            //如果为null表示不用比较新旧shader名字
            if (strOldShaderName == null)
            {
                arrRender[i].material.shader = kNewShader;
            }
            else
            {
                if (arrRender[i].material.shader.name == strOldShaderName)
                    arrRender[i].material.shader = kNewShader;
            }
        }
    }

    /// <summary>
    /// Holds the objects whose material names match, the node they are batched under, and the one
    /// material they all end up using.
    /// </summary>
    public class COMBINE_GROUP
    {
        public List<GameObject> listGO = null;
        public GameObject kSubRoot = null;
        public Material kShareMat = null;
        public COMBINE_GROUP()
        {
            listGO = new List<GameObject>();
        }
    }
    /// <summary>
    /// Filters lacking a mesh, renderer, material or shader are skipped. mapMGO spans calls, so a
    /// material name first met under one sub-root keeps that sub-root for objects found under later
    /// tagged nodes.
    /// </summary>
    static void ForStaticCombineMesh(Dictionary<string, COMBINE_GROUP> mapMGO, GameObject kSubRoot, MeshFilter[] arrMF)
    {
        List<MeshFilter> listMF = new List<MeshFilter>();
        for (int i = 0; i < arrMF.Length; i++)
        {
            if (arrMF[i].sharedMesh == null)
                continue;
            listMF.Add(arrMF[i]);
        }

        COMBINE_GROUP kMGO = null;
        for (int i = 0; i < listMF.Count; i++)
        {
            Renderer kRender = listMF[i].GetComponent<Renderer>();
            if (kRender == null)
            {
                GLogger.LogWarning("Null render on: " + listMF[i].gameObject.name);
                continue;
            }
            if (kRender.material == null)
            {
                GLogger.LogWarning("Null material on: " + kRender.name);
                continue;
            }

            if (kRender.material.shader == null)
            {
                GLogger.LogWarning("Null shader on: " + kRender.name);
                continue;
            }
            string strMaterialName = kRender.material.name;

            // Grouping is by name alone, so different materials with one name merge. For a repeat,
            // the renderer's own material instance is destroyed and replaced by the group's, so
            // every member shares one material for batching.
            if (mapMGO.ContainsKey(strMaterialName))
            {
                kMGO = mapMGO[strMaterialName];

                GameObject.DestroyImmediate(kRender.material);
                kRender.material = kMGO.kShareMat;
            }
            else
            {
                kMGO = new COMBINE_GROUP();
                mapMGO[strMaterialName] = kMGO;

                kMGO.kSubRoot = kSubRoot;
                kMGO.kShareMat = kRender.material;
            }

            kMGO.listGO.Add(listMF[i].gameObject);
        }
    }

    public static void StaticCombineMesh(GameObject kRootGO, string strOptNodeTagName = null)
    {
        if (kRootGO == null)
            return;

        Dictionary<string, COMBINE_GROUP> mapMGO = new Dictionary<string, COMBINE_GROUP>();

        if (strOptNodeTagName != null)
        {
            // Untagged nodes return true so the walk goes deeper. A tagged node batches its whole
            // subtree and returns false, so nested tagged nodes are not collected twice.
            IzNodeTraveler.TravelNodeStep(kRootGO.transform, 
                (Transform kTRS) =>
                {
                    if (kTRS.CompareTag(strOptNodeTagName) == false)
                        return true;

                    MeshFilter[] arrMF = kTRS.GetComponentsInChildren<MeshFilter>(true);
                    ForStaticCombineMesh(mapMGO, kTRS.gameObject, arrMF);
                    return false;
                });
        }
        else
        {
            MeshFilter[] arrMF = kRootGO.GetComponentsInChildren<MeshFilter>(true);
            ForStaticCombineMesh(mapMGO, kRootGO, arrMF);
        }

        Dictionary<string, COMBINE_GROUP>.Enumerator _etor = mapMGO.GetEnumerator();
        while (_etor.MoveNext())
        { 
            var kvp = _etor.Current;
            StaticBatchingUtility.Combine(kvp.Value.listGO.ToArray(), kvp.Value.kSubRoot);
        }
    }

    /// <summary>
    /// Extents are half sizes and the centre is the collider's local center, both scaled per axis
    /// by lossyScale, or by 1 with ignoreScale; neither is rotated or placed in world space. Other
    /// collider types leave both zero.
    /// </summary>
    public static void GetColliderExtendAndCenter(Collider kCld, out Vector3 vec3Center, out Vector3 vec3Ext, bool ignoreScale = false)
    {
        vec3Ext = Vector3.zero;
        vec3Center = Vector3.zero;

        Vector3 vec3SCL = kCld.gameObject.transform.lossyScale;
        BoxCollider kBoxCld = kCld as BoxCollider;

        if (ignoreScale)
            vec3SCL.x = vec3SCL.y = vec3SCL.z = 1.0f;

        if (kBoxCld != null)
        {
            // Size (2,4,2) with scale (1,0.5,3) gives extents (1,1,3).
            vec3Ext.x = kBoxCld.size.x * 0.5f * vec3SCL.x;
            vec3Ext.y = kBoxCld.size.y * 0.5f * vec3SCL.y;
            vec3Ext.z = kBoxCld.size.z * 0.5f * vec3SCL.z;

            vec3Center.x = kBoxCld.center.x * vec3SCL.x;
            vec3Center.y = kBoxCld.center.y * vec3SCL.y;
            vec3Center.z = kBoxCld.center.z * vec3SCL.z;
        }

        SphereCollider kSphereCld = kCld as SphereCollider;
        if (kSphereCld != null)
        {
            vec3Ext.x = kSphereCld.radius * vec3SCL.x;
            vec3Ext.y = kSphereCld.radius * vec3SCL.y;
            vec3Ext.z = kSphereCld.radius * vec3SCL.z;

            vec3Center.x = kSphereCld.center.x * vec3SCL.x;
            vec3Center.y = kSphereCld.center.y * vec3SCL.y;
            vec3Center.z = kSphereCld.center.z * vec3SCL.z;
        }

        CapsuleCollider kCapsuleCld = kCld as CapsuleCollider;
        if (kCapsuleCld != null)
        {
            vec3Ext.x = kCapsuleCld.radius * vec3SCL.x;
            // Height is always taken along Y and radius along X and Z, whatever the capsule's
            // direction.
            vec3Ext.y = kCapsuleCld.height * 0.5f * vec3SCL.y;
            vec3Ext.z = kCapsuleCld.radius * vec3SCL.z;

            vec3Center.x = kCapsuleCld.center.x * vec3SCL.x;
            vec3Center.y = kCapsuleCld.center.y * vec3SCL.y;
            vec3Center.z = kCapsuleCld.center.z * vec3SCL.z;
        }
    }


    public static void DrawTexture(Texture kTex, Rect rcTex, Color kTintColor,
        Material kMat, Rect rcDest, bool bWireframe = false)
    {
        // PushMatrix and PopMatrix restore the caller's matrices. LoadPixelMatrix makes rcDest
        // screen pixels with the origin at bottom left, while rcTex holds texture coordinates.
        GL.PushMatrix();

        kMat.SetTexture("_MainTex", kTex);
        kMat.SetPass(0);

        GL.LoadPixelMatrix();

        // GL.wireframe keeps this value after the method returns.
        GL.wireframe = bWireframe;

        GL.Begin(GL.QUADS);

        GL.Color(kTintColor);

        GL.MultiTexCoord2(0, rcTex.xMin, rcTex.yMin);
        GL.Vertex3(rcDest.xMin, rcDest.yMin, 0);

        GL.MultiTexCoord2(0, rcTex.xMin, rcTex.yMax);
        GL.Vertex3(rcDest.xMin, rcDest.yMax, 0);

        GL.MultiTexCoord2(0, rcTex.xMax, rcTex.yMax);
        GL.Vertex3(rcDest.xMax, rcDest.yMax, 0);

        GL.MultiTexCoord2(0, rcTex.xMax, rcTex.yMin);
        GL.Vertex3(rcDest.xMax, rcDest.yMin, 0);

        GL.End();
        GL.PopMatrix();
    }

    public static void DrawLine(Vector3 vec3Begin, Vector3 vec3End, Color kTintColor)
    {
        // No pass or matrix is set here, so the line uses whatever material pass and matrices the
        // caller made current.
        GL.Begin(GL.LINES);

        GL.Color(kTintColor);

        GL.Vertex3(vec3Begin.x, vec3Begin.y, vec3Begin.z);
        GL.Vertex3(vec3End.x, vec3End.y, vec3End.z);

        GL.End();
    }

    public delegate bool ON_GAME_OBJECT_CONDITION(GameObject kGO);
}
