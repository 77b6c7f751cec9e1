/*
 * Every frame, in edit mode as well, sends one colour matrix from CommonUtil.GenerateYIQColorMatrix to
 * every material under this object, including those on inactive children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IzForYIQColorTransform : MonoBehaviour
{
    [Range(-180f, 180f)]
    public float _H = 0f;

    /// <summary>
    /// _S and _V range from 0 to 2 and default to 1.
    /// </summary>
    [Range(0f, 2f)]
    public float _S = 1f;

    [Range(0f, 2f)]
    public float _V = 1f;

    private MaterialPropertyBlock _block;

    void Awake()
    {
         
    }

    void Update()
    {
        Renderer[] rs = GetComponentsInChildren<Renderer>(true);

        Matrix4x4 matrix = CommonUtil.GenerateYIQColorMatrix(_H, _S, _V);

        if (_block == null)
        {
            _block = new MaterialPropertyBlock();
        }

        for (int r = 0; r < rs.Length; ++r)
        {
            Material[] ms = rs[r].sharedMaterials;
            if(ms == null || ms.Length == 0)
            {
                continue;
            }

            rs[r].GetPropertyBlock(_block);
            for (int m = 0; m < ms.Length; ++m)
            {
                if(ms[m] == null)
                {
                    continue;
                }

                // The matrix is transposed before upload, so the material receives it with rows
                // and columns swapped.
                _block.SetMatrix("L_ColorMatrix", matrix.transpose);
            }

            rs[r].SetPropertyBlock(_block);
        }
    }
}
