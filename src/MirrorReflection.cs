/*
 * Reflection plane under a unit viewer: it renders the layers in m_ReflectLayers into a square
 * texture of m_TextureSize, clipped m_ClipPlaneOffset above the plane. The stand-in engine draws
 * nothing; the component keeps the settings UIUnitViewer gives it.
 */
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
    public int m_TextureSize = 256;
    public float m_ClipPlaneOffset = 0.07f;
    public LayerMask m_ReflectLayers = -1;
}
