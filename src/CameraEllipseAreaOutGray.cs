/*
 * Post-processing effect on a camera that renders the screen through the EllipseAreaOutGray shader
 * with the inspector's radius, colour and grey blend width.
 */
using UnityEngine;

public class CameraEllipseAreaOutGray : MonoBehaviour
{
    public delegate void RADIAL_BLUR_END();

    [Range(0.05f, 0.25f)]
    public float _greyLerpWidth = 0.1f;
    public Color _color = new Color(0.7f,0.7f,0.7f,1.0f);
    [Range(0.1f, 0.5f)]
    public float _raidus = 0.45f;

    private Material blurMat;

    private RADIAL_BLUR_END OnBlurEnd;

    void Awake()
    {
        blurMat = new Material(Shaders.Find("Custom/Effects/Cameras/EllipseAreaOutGray"));
    }

    /// <summary>
    /// The values are pushed every frame, so inspector changes show at once.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        blurMat.SetFloat("_GreyLerpWidth", _greyLerpWidth);
        blurMat.SetColor("_Color", _color);
        blurMat.SetFloat("_Radius", _raidus);
        Graphics.Blit(source, destination, blurMat);
    }

    private void OnDestroy()
    {
        OnDestory();
    }

    public void OnDestory()
    {
        if (blurMat != null)
        {
            Object.Destroy(blurMat);
            blurMat = null;
        }
    }

}
