/*
 * Component that keeps named animation curves for the HUD effects, set up on the HUD object:
 * GetCurve returns the curve listed under a name (HUDTextManager scales critical-hit texts by
 * "beijiAnimation"), or null when no curve has that name.
 */
using UnityEngine;

public class EffectCurve : MonoBehaviour
{
    public string[] curveNames = new string[0];
    public AnimationCurve[] curves = new AnimationCurve[0];

    public AnimationCurve GetCurve(string curveName)
    {
        for (int i = 0; i < curveNames.Length && i < curves.Length; i++)
        {
            if (curveNames[i] == curveName)
            {
                return curves[i];
            }
        }
        return null;
    }
}
