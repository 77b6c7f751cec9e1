/*
 * Runs the shared shadow manager's RenderShadow before this camera renders, when one exists.
 */
using UnityEngine;

public class RTShadowRenderer : MonoBehaviour
{
    void OnPreRender()
    {
        if (RTShadowManager.ms_kSig != null)
            RTShadowManager.ms_kSig.RenderShadow();
    }
}
