// Engine stand-in: renderers and meshes that draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
}
