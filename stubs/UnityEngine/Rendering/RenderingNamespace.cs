// Engine stand-in: the UnityEngine.Rendering namespace, which a script imports but takes nothing from.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
