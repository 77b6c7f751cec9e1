/*
 * Pushes three colour matrices, one for each mask channel, to every material of every renderer
 * under this object. Each matrix is built by IzHSVC.GenerateHSVCMatrix from that channel's hue,
 * saturation, brightness and contrast fields. This runs every frame and, because of
 * ExecuteInEditMode, also in the editor, so slider changes show at once.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[ExecuteInEditMode]
public class IzForHSVCColorTransform : MonoBehaviour
{
    /// <summary>
    /// Hue ranges from -180 to 180 and the other three fields from -100 to 100; all of them start
    /// at zero.
    /// </summary>
    [Range(-180f, 180f)]
    public float _MaskR_H = 0;

    [Range(-100f, 100f)]
    public float _MaskR_S = 0;

    [Range(-100f, 100f)]
    public float _MaskR_V = 0;

    [Range(-100f, 100f)]
    public float _MaskR_C = 0;

    [Range(-180f, 180f)]
    public float _MaskG_H = 0;

    [Range(-100f, 100f)]
    public float _MaskG_S = 0;

    [Range(-100f, 100f)]
    public float _MaskG_V = 0;

    [Range(-100f, 100f)]
    public float _MaskG_C = 0;

    [Range(-180f, 180f)]
    public float _MaskB_H = 0;

    [Range(-100f, 100f)]
    public float _MaskB_S = 0;

    [Range(-100f, 100f)]
    public float _MaskB_V = 0;

    [Range(-100f, 100f)]
    public float _MaskB_C = 0; 

    void Awake()
    {

    }

    void Update()
    {
        // The true argument includes renderers on inactive children.
        Renderer[] rs = GetComponentsInChildren<Renderer>(true);

        Matrix4x4 hsvcmatrix_mask_r = IzHSVC.GenerateHSVCMatrix(_MaskR_H, _MaskR_S, _MaskR_V, _MaskR_C);
        Matrix4x4 hsvcmatrix_mask_g = IzHSVC.GenerateHSVCMatrix(_MaskG_H, _MaskG_S, _MaskG_V, _MaskG_C);
        Matrix4x4 hsvcmatrix_mask_b = IzHSVC.GenerateHSVCMatrix(_MaskB_H, _MaskB_S, _MaskB_V, _MaskB_C);

        for (int r = 0; r < rs.Length; ++r)
        {
            // In the editor a property block carries the matrices, so no material instances are made.
            if (!Application.isPlaying)
            {
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                rs[r].GetPropertyBlock(block);
                block.SetMatrix("L_ColorMatrixMaskR", hsvcmatrix_mask_r);
                block.SetMatrix("L_ColorMatrixMaskG", hsvcmatrix_mask_g);
                block.SetMatrix("L_ColorMatrixMaskB", hsvcmatrix_mask_b);
                rs[r].SetPropertyBlock(block);
                continue;
            }

            // Reading materials gives this renderer its own material instances, so the matrices
            // affect this object and not other users of the shared material.
            Material[] ms = rs[r].materials;
            if(ms == null || ms.Length == 0)
            {
                continue;
            }

            for (int m = 0; m < ms.Length; ++m)
            {
                if(ms[m] == null)
                {
                    continue;
                }

                ms[m].SetMatrix("L_ColorMatrixMaskR", hsvcmatrix_mask_r);
                ms[m].SetMatrix("L_ColorMatrixMaskG", hsvcmatrix_mask_g);
                ms[m].SetMatrix("L_ColorMatrixMaskB", hsvcmatrix_mask_b);
            }

            // The edited array is assigned back to the renderer.
            rs[r].materials = ms;
        }
    }
}
